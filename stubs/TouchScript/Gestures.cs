// Stand-in for the TouchScript asset (not TouchScript): a press gesture recognised when a touch
// begins on its object's collider. Own code, written from the scripts' calls and shared/ENGINE.md.
using System;
using TouchScript.Events;
using UnityEngine;

namespace TouchScript.Gestures
{
    public class Gesture : MonoBehaviour
    {
        public enum GestureState { Possible, Began, Changed, Ended, Cancelled, Failed, Recognized }

        public event EventHandler<GestureStateChangeEventArgs> StateChanged;

        public GestureState State { get; private set; }

        protected void SetState(GestureState value)
        {
            var previous = State;
            State = value;
            if (StateChanged != null) StateChanged(this, new GestureStateChangeEventArgs(value, previous));
        }
    }

    public class PressGesture : Gesture
    {
        void Update()
        {
            var camera = Camera.main;
            if (camera == null) return;
            foreach (var touch in Input.touches)
            {
                if (touch.phase != TouchPhase.Began) continue;
                RaycastHit hit;
                if (Physics.Raycast(camera.ScreenPointToRay(touch.position), out hit, Mathf.Infinity, ~0) && hit.transform == transform)
                {
                    SetState(GestureState.Recognized);
                    SetState(GestureState.Possible);
                }
            }
        }
    }
}

namespace TouchScript.Events
{
    public class GestureStateChangeEventArgs : EventArgs
    {
        public Gestures.Gesture.GestureState State { get; private set; }
        public Gestures.Gesture.GestureState PreviousState { get; private set; }

        public GestureStateChangeEventArgs(Gestures.Gesture.GestureState state, Gestures.Gesture.GestureState previousState)
        {
            State = state;
            PreviousState = previousState;
        }
    }
}
