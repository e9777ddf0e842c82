// Stand-in for Unity's built-in components and assets that the scripts touch: Animation, Camera,
// RenderSettings, Material, renderers, textures, sprites, terrain, audio and GUITexture. Nothing is
// drawn or heard; each keeps the state that the scripts set and read.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationState
    {
        public string name;
        public float speed = 1f;
    }

    /// <summary>Plays one clip at a time, looping until another is played.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();
        string playing;

        public bool Play(string clip)
        {
            playing = clip;
            // Any clip name plays and true is returned, unlike Unity, which returns false when the
            // clip cannot be played.
            if (!states.Any(s => s.name == clip)) states.Add(new AnimationState { name = clip });
            return true;
        }

        /// <summary>
        /// The switch is instant in this stub, unlike Unity, which fades over 0.3 seconds by
        /// default.
        /// </summary>
        public void CrossFade(string clip) { Play(clip); }
        public void Stop() { playing = null; }
        public bool IsPlaying(string clip) { return enabled && playing == clip; }
        public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }

        internal override void OnCloned()
        {
            states = states.Select(s => new AnimationState { name = s.name, speed = s.speed }).ToList();
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
                // No check on the Camera's enabled flag is made here, unlike Unity, whose main is
                // the first enabled camera tagged MainCamera.
                return g == null ? null : g.GetComponent<Camera>();
            }
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static float ambientIntensity = 1f;
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Color color = Color.white;
        public Texture mainTexture;

        public Material(string name) { this.name = name; }
        public Material(Material source) : this(source.name)
        {
            color = source.color;
            mainTexture = source.mainTexture;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
        }

        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { float v; return floats.TryGetValue(property, out v) ? v : 0f; }
    }

    public class Renderer : Component
    {
        bool ownCopy;
        public Material sharedMaterial;

        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownCopy && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); ownCopy = true; }
                return sharedMaterial;
            }
        }

        internal override void OnCloned() { ownCopy = false; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class MeshFilter : Component { }

    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Terrain : Behaviour { }
    public class TerrainData : Object { }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true once set in this stub; Unity clears it when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class GUITexture : Behaviour
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<System.Action> listeners = new List<System.Action>();
        public void AddListener(System.Action call) { listeners.Add(call); }
        public void Invoke() { foreach (System.Action a in listeners.ToList()) a(); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public enum Type { Simple, Filled }
        public Type type;
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
