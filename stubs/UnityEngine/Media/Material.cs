// Stand-in for UnityEngine's Material (named shader properties kept in dictionaries; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        // Unity keeps ints as floats, so SetInt and SetFloat share one store.
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        // The renderer whose per-renderer instance this is (Renderer.material), if any.
        internal Renderer m_InstanceOwner;

        /// <summary>Stand-in only: a blank material (placeholders for missing art).</summary>
        public Material()
        {
        }

        public Material(Shader shader)
        {
        }

        /// <summary>A copy of source: its name and property values.</summary>
        public Material(Material source)
        {
            if (source == null)
                return;
            name = source.name;
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return m_Floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetInt(string name, int value)
        {
            m_Floats[name] = value;
        }

        public int GetInt(string name)
        {
            return (int)GetFloat(name);
        }

        public void SetTexture(string name, Texture value)
        {
            m_Textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture value;
            return m_Textures.TryGetValue(name, out value) ? value : null;
        }
    }
}
