// Stand-in for the Unity engine: the display; its native size is the screen's size at the start (1280x720).
namespace UnityEngine
{
    public class Display
    {
        public static Display main = new Display();

        public int systemWidth { get { return 1280; } }
        public int systemHeight { get { return 720; } }
    }
}
