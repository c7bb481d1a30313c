// Stand-in for the Unity engine: the switch that makes audio sources print the clips they play.
namespace UnityEngine
{
    public static partial class Engine
    {
        // When true, AudioSource.Play and PlayOneShot print "[SE] <clip name>".
        public static bool PrintSound;
    }
}
