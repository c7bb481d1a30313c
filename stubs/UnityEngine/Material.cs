// Stand-in for the Unity engine: a material (a named object drawn with a shader).
namespace UnityEngine
{
    public class Material : Object
    {
        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            name = string.Empty;
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
        }
    }
}
