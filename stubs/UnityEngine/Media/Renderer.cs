// Stand-in for UnityEngine's Renderer (material and enabled state; nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        [SerializeField]
        private Material m_Material;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>
        /// This renderer's own copy of its material, made on first access (named "... (Instance)"), so edits
        /// affect only this renderer. A copied renderer that still points at the original's copy makes its own.
        /// </summary>
        public Material material
        {
            get
            {
                if (m_Material == null || m_Material.m_InstanceOwner != this)
                {
                    Material source = m_Material ?? DefaultMaterial();
                    Material instance = new Material(source);
                    instance.name = source.name + " (Instance)";
                    instance.m_InstanceOwner = this;
                    m_Material = instance;
                }
                return m_Material;
            }
            set { m_Material = value; }
        }

        // The material a renderer without one draws with.
        internal virtual Material DefaultMaterial()
        {
            Material material = new Material(Shader.Find("Standard"));
            material.name = "Default-Material";
            return material;
        }
    }
}
