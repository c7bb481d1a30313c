// Stand-in for the Unity engine: a mesh asset; the files only swap whole meshes, so it is a named object.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Mesh() { name = string.Empty; }
    }
}
