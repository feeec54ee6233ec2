// Stand-in for UnityEngine's Shader (a named placeholder; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();

        /// <summary>Stand-in only: the shader with this name (one placeholder per name).</summary>
        public static Shader Find(string name)
        {
            if (name == null)
                return null;
            Shader shader;
            if (!s_Found.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader();
                shader.name = name;
                s_Found[name] = shader;
            }
            return shader;
        }
    }
}
