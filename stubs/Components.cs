/*
 * Stand-in for the Unity engine's built-in components and assets: Animator, Animation,
 * AudioSource, AudioClip, AudioListener, Camera, Canvas, Sprite, SpriteRenderer, TextMesh,
 * Texture2D, ParticleSystem, GUI and Screen. Nothing is drawn or heard: each keeps the state that
 * the scripts set and read. There are no animation assets, so an Animator's current state is the
 * last one played or triggered.
 */
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>The last state played or triggered.</summary>
        public string currentState { get; private set; } = "";

        public void Play(string stateName) => currentState = stateName;
        public void SetTrigger(string name) => currentState = name;
        public void SetBool(string name, bool value) { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(currentState);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state == name;
    }

    public class Animation : Behaviour { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main =>
            Engine.Objects().Where(o => o.CompareTag("MainCamera")).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => !(c is null));
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Texture2D : Object { }

    public class ParticleSystem : Component
    {
        MinMaxCurve size = 1f;

        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve startSize { get => system.size; set => system.size = value; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;
        public static void DrawTexture(Rect position, Texture2D image) { }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }
}
