// Stand-in for the Unity engine: a sound clip (a name and a length; the stand-in plays no samples).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Length in seconds.
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }
}
