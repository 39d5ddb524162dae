// Stand-in for Unity's assets and media components: materials, textures, sprites, text assets,
// audio, animation, renderers and render settings. Nothing is drawn or heard; each keeps the state
// the game sets and reads. Art assets made by Resources are blank placeholders (parameterless ctors).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
        [SerializeField]
        private Rect m_Rect;

        /// <summary>The sprite's area on its texture, in pixels (empty for a blank placeholder).</summary>
        public Rect rect
        {
            get { return m_Rect; }
        }
    }

    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset(string text)
        {
            m_Text = text ?? string.Empty;
        }

        public string text
        {
            get { return m_Text; }
        }
    }

    /// <summary>A sound; a blank placeholder lasts 0 seconds.</summary>
    public class AudioClip : Object
    {
        [SerializeField]
        private float m_Length;

        public float length
        {
            get { return m_Length; }
        }
    }

    /// <summary>
    /// Plays clips on no device: isPlaying is true from Play until the clip's length has passed
    /// (for ever when looping), while the source is active and enabled and not stopped.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        private bool m_Playing;
        private float m_StartTime;

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null || !isActiveAndEnabled)
                {
                    return false;
                }
                return loop || Time.time - m_StartTime < clip.length;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        /// <summary>Plays a clip over the current one without changing clip or isPlaying; there is no device to hear it.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
            }
        }
    }

    /// <summary>The state an Animator is in on layer 0.</summary>
    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_NormalizedTime;
        internal bool m_Loop;

        /// <summary>True for the state's name, also with its layer ("Base Layer.Open").</summary>
        public bool IsName(string name)
        {
            return m_Name != null && (name == m_Name || name == "Base Layer." + m_Name);
        }

        /// <summary>Plays of the state so far: each state's clip counts as one second long.</summary>
        public float normalizedTime
        {
            get { return m_NormalizedTime; }
        }

        public bool loop
        {
            get { return m_Loop; }
        }
    }

    /// <summary>
    /// Plays the states of an animation controller that has no art: defaultState at first,
    /// another on Play(name). Each state's clip counts as one second; the states named in
    /// loopingStates loop. Parameters are kept; the controller has no transitions to read them.
    /// </summary>
    public class Animator : Behaviour
    {
        public string defaultState = "Idle";
        public List<string> loopingStates = new List<string>();

        internal string m_State;
        private float m_StateStart;
        private readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();

        /// <summary>Starts the state from its beginning; an animator that is not active and enabled ignores it.</summary>
        public void Play(string stateName)
        {
            if (isActiveAndEnabled)
            {
                m_State = stateName;
                m_StateStart = Time.time;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (m_State == null)
            {
                m_State = defaultState;
                m_StateStart = Time.time;
            }
            return new AnimatorStateInfo { m_Name = m_State, m_NormalizedTime = Time.time - m_StateStart, m_Loop = loopingStates.Contains(m_State) };
        }

        public void SetInteger(string name, int value)
        {
            m_Ints[name] = value;
        }
    }

    /// <summary>A clip of the legacy Animation component.</summary>
    public class AnimationClip : Object
    {
    }

    public class AnimationState
    {
        public float speed { get; set; } = 1f;
    }

    /// <summary>The legacy animation player: its clips by name, each with a state (speed).</summary>
    public class Animation : Behaviour
    {
        [SerializeField]
        private List<string> m_ClipNames = new List<string>();

        internal readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        public void AddClip(AnimationClip clip, string newName)
        {
            m_ClipNames.Add(newName);
        }

        /// <summary>The state of the clip of that name, or null when there is none.</summary>
        public AnimationState this[string name]
        {
            get
            {
                if (!m_States.TryGetValue(name, out AnimationState state) && m_ClipNames.Contains(name))
                {
                    state = new AnimationState();
                    m_States[name] = state;
                }
                return state;
            }
        }
    }

    /// <summary>Text shown in the 3D world.</summary>
    public class TextMesh : Component
    {
        [SerializeField]
        private string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }

    /// <summary>
    /// Colours and textures by property name ("_Color", "_MainTex"). A change replaces the list it
    /// is in, so a copy made by Object.Instantiate keeps its own values.
    /// </summary>
    public class Material : Object
    {
        [SerializeField]
        private List<string> m_ColorNames = new List<string>();

        [SerializeField]
        private List<Color> m_Colors = new List<Color>();

        [SerializeField]
        private List<string> m_TextureNames = new List<string>();

        [SerializeField]
        private List<Texture> m_Textures = new List<Texture>();

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        /// <summary>A colour never set is white, as in the usual shaders.</summary>
        public Color GetColor(string name)
        {
            int index = m_ColorNames.IndexOf(name);
            return index < 0 ? Color.white : m_Colors[index];
        }

        public void SetColor(string name, Color value)
        {
            Set(ref m_ColorNames, ref m_Colors, name, value);
        }

        public Texture GetTexture(string name)
        {
            int index = m_TextureNames.IndexOf(name);
            return index < 0 ? null : m_Textures[index];
        }

        public void SetTexture(string name, Texture value)
        {
            Set(ref m_TextureNames, ref m_Textures, name, value);
        }

        private static void Set<T>(ref List<string> names, ref List<T> values, string name, T value)
        {
            names = new List<string>(names);
            values = new List<T>(values);
            int index = names.IndexOf(name);
            if (index < 0)
            {
                names.Add(name);
                values.Add(value);
            }
            else
            {
                values[index] = value;
            }
        }
    }

    /// <summary>
    /// Draws with its material. Reading material gives this renderer its own copy of the shared
    /// material the first time, as Unity does, so changing it changes this renderer only; a material
    /// assigned to material is used as it is.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField]
        internal Material m_Material;

        private bool m_Owned;

        public Material material
        {
            get
            {
                if (!m_Owned || m_Material == null)
                {
                    Material copy = m_Material != null ? Object.Instantiate<Material>(m_Material) : new Material();
                    copy.name = (m_Material != null ? m_Material.name : "Default-Material") + " (Instance)";
                    m_Material = copy;
                    m_Owned = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                m_Owned = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public static class RenderSettings
    {
        private static bool s_Fog;

        static RenderSettings()
        {
            StandIn.ResetHooks += () => s_Fog = false;
        }

        public static bool fog
        {
            get { return s_Fog; }
            set { s_Fog = value; }
        }
    }
}
