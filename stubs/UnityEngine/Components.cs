// Part of the Unity engine stand-in: the engine's own components that scripts touch (Camera, colliders, Animator, AudioSource).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public static Camera main
        {
            get { return Object.FindObjectOfType<Camera>(); }
        }
    }

    public class Collider : Component
    {
        bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }
    }

    public class BoxCollider : Collider
    {
        Vector3 mCenter;
        Vector3 mSize = Vector3.one;

        public Vector3 center
        {
            get { return mCenter; }
            set { mCenter = value; }
        }

        public Vector3 size
        {
            get { return mSize; }
            set { mSize = value; }
        }
    }

    public class Animator : Behaviour
    {
    }

    // This device has no loudspeaker: a sound played is gone at once.
    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }
    }
}
