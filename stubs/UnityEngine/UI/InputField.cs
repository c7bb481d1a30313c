// Stand-in for the Unity engine: a UI text field (UnityEngine.UI.InputField); the player's typed line is its text.
namespace UnityEngine.UI
{
    public class InputField : Behaviour
    {
        public string text { get; set; } = "";
    }
}
