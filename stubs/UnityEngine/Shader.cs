// Stand-in for the Unity engine: a shader, known by name (the stand-in draws nothing, so every name is found).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name, out var shader)) found[name] = shader = new Shader { name = name };
            return shader;
        }
    }
}
