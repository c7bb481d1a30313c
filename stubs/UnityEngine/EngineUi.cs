// Stand-in for the Unity engine: the frame loop's switch for echoing UI text changes to standard output.
namespace UnityEngine
{
    public static partial class Engine
    {
        // When true, every change of a UI Text's text is printed as "[UI] <path>: <text>".
        public static bool PrintUi;

        // The path printed for a 3D text or a 2D mark: its root's name, then each child's.
        internal static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }
    }
}
