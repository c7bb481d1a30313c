// Stand-in for the Unity engine: the renderer of a skinned (boned) mesh.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }

        // How many bones may move each vertex.
        public SkinQuality quality { get; set; }
    }
}
