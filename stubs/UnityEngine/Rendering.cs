// Stand-in for Unity's engine: rendering state only (materials, renderers, sprites, animators, particles, GUI records).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(string name) { this.name = name; }
        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out var v) ? v : 0f;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Font : Object { }

    public class RenderTexture : Object { }

    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => state != null && state == name;
    }

    // Keeps the state it was told to play; every state lasts one second, then there is none.
    public class Animator : Behaviour
    {
        string state;
        float time;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (float.IsNegativeInfinity(normalizedTime)) { if (state != stateName) time = 0; }
            else time = normalizedTime;
            state = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { state = state, normalizedTime = state == null ? 0 : time };

        internal void Advance(float dt)
        {
            if (state == null) return;
            time += dt;
            if (time >= 1f) { state = null; time = 0; }
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle();
    }

    // Nothing is drawn: labels, boxes and buttons record their text in GUI.drawn for the host, and
    // buttons their rect in GUI.buttons.
    public static class GUI
    {
        public static readonly List<string> drawn = new List<string>();
        public static readonly Dictionary<string, Rect> buttons = new Dictionary<string, Rect>();
        public static GUISkin skin = new GUISkin();

        public static void Label(Rect position, string text) => drawn.Add(text);
        public static void Box(Rect position, string text) => drawn.Add(text);

        // True when a touch of this frame ends inside the rect (GUI rects have y down from the top).
        public static bool Button(Rect position, string text)
        {
            drawn.Add(text);
            buttons[text] = position;
            foreach (var t in Input.touches)
                if (t.phase == TouchPhase.Ended && position.Contains(new Vector2(t.position.x, Screen.height - t.position.y)))
                    return true;
            return false;
        }
    }
}
