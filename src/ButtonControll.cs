using TouchScript.Gestures;
using UnityEngine;
using System;

public class ButtonControll : MonoBehaviour
{
    public GameObject target;
    public String message;
    public bool FindPlayer = true;

    void Start()
    {
        if (target == null && !FindPlayer) {
            return;
        }
        // The handler is attached if target is set at Start, or Update will find the player.
        gameObject.GetComponent<PressGesture>().StateChanged += HandleStateChanged;
    }

    private void HandleStateChanged(object sender, TouchScript.Events.GestureStateChangeEventArgs e)
    {
        if (target == null) {
            return;
        }
        // Only recognition sends, with this button's name; missing receivers are ignored.
        if (e.State == TouchScript.Gestures.Gesture.GestureState.Recognized)
        {
            target.SendMessage(message, gameObject.name, SendMessageOptions.DontRequireReceiver);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Overwrites target every frame; null when nothing is tagged Player.
        if (FindPlayer) {
				target = GameObject.FindGameObjectWithTag ("Player");
			}
	}
}
