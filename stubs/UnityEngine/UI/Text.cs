// Stand-in for the Unity engine: a UI label (UnityEngine.UI.Text); its changes can be echoed to standard output.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string value = "";

        public string text
        {
            get { return value; }
            set
            {
                if (this.value == value) return;
                this.value = value;
                if (Engine.PrintUi) Console.WriteLine("[UI] " + PathOf(transform) + ": " + value);
            }
        }

        // The object's path from its root, as GameObject.Find takes it ("/Canvas/Game/Text").
        static string PathOf(Transform t)
        {
            return t.parent == null ? "/" + t.name : PathOf(t.parent) + "/" + t.name;
        }
    }
}
