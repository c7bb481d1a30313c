// Stand-in for the Unity engine: the screen size (the display's native size until SetResolution changes it).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = Display.main.systemWidth;
        public static int height { get; private set; } = Display.main.systemHeight;
        public static bool fullScreen { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}
