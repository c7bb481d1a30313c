// Stand-in for the Unity engine: a light; the files only set its shadows.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public LightShadows shadows { get; set; }
    }
}
