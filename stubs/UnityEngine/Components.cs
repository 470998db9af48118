// Stand-in for Unity's engine (not Unity): the built-in components that hold state for the scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int nameHash { get; internal set; }
        /// <summary>
        /// length is fixed at 1 in this stub, unlike Unity, where it is the current state's length
        /// in seconds.
        /// </summary>
        public float length { get { return 1; } }
    }

    /// <summary>No controller asset: the state is whatever the host last played.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        int stateHash;
        public float speed = 1;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name) hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v; }
        /// <summary>
        /// The trigger stays true here until SetBool clears it, since nothing consumes it; in Unity
        /// a transition that uses a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { nameHash = stateHash }; }

        /// <summary>Enters a state, as the game's controller would: "Attack" is "Base Layer.Attack".</summary>
        public void Play(string stateName)
        {
            stateHash = StringToHash(stateName.Contains(".") ? stateName : "Base Layer." + stateName);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        float playedFor = -1;

        public bool isPlaying { get { return playedFor >= 0 && clip != null && playedFor < clip.length; } }
        public void Play() { playedFor = 0; }
        public void Stop() { playedFor = -1; }
        /// <summary>
        /// PlayOneShot does nothing in this stub, unlike Unity, which plays the clip through this
        /// source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }

        internal void Tick(float seconds)
        {
            if (playedFor >= 0) playedFor += seconds;
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class AnimationClip : Object { }

    public abstract class PropertyAttribute : Attribute { }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public Color backgroundColor = Color.black;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var g in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var c = g.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        /// <summary>An orthographic ray along z through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            var p = transform.position;
            // The ray is orthographic whatever orthographic is set to, and the camera's rotation
            // is ignored; Unity casts a perspective ray when orthographic is false.
            float x = p.x + (position.x / Screen.width * 2 - 1) * orthographicSize * aspect;
            float y = p.y + (position.y / Screen.height * 2 - 1) * orthographicSize;
            return new Ray(new Vector3(x, y, p.z), Vector3.forward);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public bool isKinematic;
        public float mass = 1;

        public void AddForce(Vector2 force) { velocity += force * Time.fixedDeltaTime / mass; }
    }

    public class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f;
    }
}
