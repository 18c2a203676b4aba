// Stand-in for the Unity engine: sound, particles, meshes, cameras and gizmos. Nothing is heard or drawn:
// AudioSource.Play and ParticleSystem.Play print one line each.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The channels and stream arguments are dropped here; Unity keeps the channel count on
            // the clip.
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private bool playing;
        private float startTime;

        /// <summary>True for the clip's length of game time after Play.</summary>
        public bool isPlaying
        {
            get { return playing && clip != null && Time.time - startTime < clip.length; }
        }

        public void Play()
        {
            Console.WriteLine("[sound] " + name + " plays " + (clip != null ? clip.name : "no clip"));
            playing = true;
            startTime = Time.time;
        }

        public void Stop() { playing = false; }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem system;
            public bool loop { get { return system.looping; } set { system.looping = value; } }
            public float duration { get { return system.length; } set { system.length = value; } }
            public float startDelayMultiplier { get { return system.startDelay; } set { system.startDelay = value; } }
        }

        private bool looping = true;
        private float length = 5f;
        private float startDelay;
        private bool playing;
        private float startTime;

        public MainModule main { get { return new MainModule { system = this }; } }

        public bool isPlaying { get { return playing && (looping || Time.time - startTime < length + startDelay); } }

        public void Play()
        {
            Console.WriteLine("[effect] " + name + " plays");
            playing = true;
            startTime = Time.time;
        }

        public void Stop() { playing = false; }

        /// <summary>
        /// Clear does nothing in this stub; Unity's Clear removes all particles the system has
        /// emitted.
        /// </summary>
        public void Clear() { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        private Mesh own;
        public Mesh sharedMesh;

        /// <summary>Reading it gives this object its own copy of the shared mesh.</summary>
        public Mesh mesh
        {
            get
            {
                if (own == null)
                {
                    own = new Mesh();
                    if (sharedMesh != null)
                    {
                        own.vertices = (Vector3[])sharedMesh.vertices.Clone();
                        own.uv = (Vector2[])sharedMesh.uv.Clone();
                        own.triangles = (int[])sharedMesh.triangles.Clone();
                    }
                }
                return own;
            }
            // Setting mesh here leaves sharedMesh as it was; in Unity, setting mesh or first
            // reading it makes sharedMesh that same mesh.
            set { own = value; }
        }
    }

    public class MeshRenderer : Component { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect = 16f / 9f;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
            return new Vector3(0.5f + local.x / (halfHeight * aspect) * 0.5f, 0.5f + local.y / halfHeight * 0.5f, local.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Nothing is drawn here; in Unity this draws a wire sphere in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
