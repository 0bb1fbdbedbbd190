/*
 * Stand-in for the Unity engine's built-in components and assets: Animator, Animation,
 * AudioSource, AudioClip, AudioListener, Camera, Canvas, Sprite, SpriteRenderer, TextMesh,
 * Texture2D, ParticleSystem, GUI and Screen. Nothing is drawn or heard: each keeps the state that
 * the scripts set and read. An AudioSource prints the clip it starts, unless the game has muted
 * it (AudioListener.volume 0, or the main camera's AudioListener disabled); GUI keeps the opacity
 * of the textures drawn in the last OnGUI. There are no animation assets, so an Animator's current
 * state is the last one played or triggered.
 */
using System;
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

        public void Play()
        {
            isPlaying = true;
            var camera = Camera.main;
            if (AudioListener.volume > 0 && (camera is null || camera.GetComponent<AudioListener>()?.enabled != false))
                Console.WriteLine($"Sound stand-in: '{clip?.name}' from {gameObject.name}");
        }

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

        /// <summary>The opacity of the textures drawn in the last OnGUI; 0 when none was drawn.</summary>
        public static float cover { get; internal set; }

        public static void DrawTexture(Rect position, Texture2D image) => cover = Math.Max(cover, color.a);
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }
}
