// Stand-in for the Unity engine: layer masks from the engine's built-in layer names.
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int layer = System.Array.IndexOf(names, n);
                if (layer >= 0 && n != "") mask |= 1 << layer;
            }
            return mask;
        }
    }
}
