// Stand-in for the Unity engine: the renderer of a plain (not skinned) mesh; all it has is Renderer's.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
