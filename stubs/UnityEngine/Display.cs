// Stand-in for the Unity engine: the display, with a native size of 1280x720; the screen starts at that size.
namespace UnityEngine
{
    public class Display
    {
        public static Display main = new Display();

        public int systemWidth { get { return 1280; } }
        public int systemHeight { get { return 720; } }
    }
}
