// Stand-in for the Unity engine: a UI button (UnityEngine.UI.Button); a click runs the calls wired to its onClick.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // The calls a click makes, in the order they were added.
        public class ButtonClickedEvent
        {
            readonly List<Action> calls = new List<Action>();

            public void AddListener(Action call) { calls.Add(call); }

            public void Invoke()
            {
                foreach (var call in calls.ToArray()) call();
            }
        }
    }
}
