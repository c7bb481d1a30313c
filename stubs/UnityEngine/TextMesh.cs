// Stand-in for the Unity engine: text shown in the 3D world; with Engine.PrintUi on, each change prints "[3D] <path>: <text>".
using System;

namespace UnityEngine
{
    public class TextMesh : Component
    {
        string textValue = string.Empty;

        public Color color { get; set; } = Color.white;

        public string text
        {
            get { return textValue; }
            set
            {
                if (textValue == value) return;
                textValue = value;
                if (Engine.PrintUi) Console.WriteLine("[3D] " + Engine.Path(transform) + ": " + value);
            }
        }
    }
}
