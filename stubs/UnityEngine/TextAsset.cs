// Stand-in for the Unity engine: a text file loaded from the Resources folder.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) { this.text = text; }
    }
}
