// Plain stand-in for UnityEngine (the Unity engine): the built-in components that the scripts use.
// Nothing is drawn, played or simulated: a camera keeps its settings, an audio source is playing
// from Play() until Stop(), and a rigidbody moves by its velocity at each fixed step (Engine.cs).
// A contact is delivered as Unity's physics would, by sending OnCollisionEnter (with a Collision)
// or OnTriggerEnter (with the Collider) to the object: gameObject.SendMessage.
namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float orthographicSize = 5f;
        public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
    }

    public class AudioListener : Behaviour { }

    // A blank placeholder with a name.
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        bool playing;

        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public bool freezeRotation;
    }

    public class Collider : Component { }

    public class Collision
    {
        // Stand-in only: the contact with that collider.
        public Collision(Collider collider) { this.collider = collider; }

        public Collider collider { get; private set; }
    }
}
