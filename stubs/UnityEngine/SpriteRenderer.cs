// Stand-in for the Unity engine: the renderer of a 2D sprite; the files only switch it on and off (Renderer.enabled).
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
    }
}
