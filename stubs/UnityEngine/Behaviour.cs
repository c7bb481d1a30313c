// Stand-in for the Unity engine: a component that can be switched on and off.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (!value) SwitchedOff();
                if (gameObjectValue != null && gameObjectValue.registered && gameObjectValue.activeInHierarchy)
                    Engine.CallMessage(this, value ? "OnEnable" : "OnDisable", null);
            }
        }

        // What the component lets go of when switched off.
        internal virtual void SwitchedOff() { }

        public bool isActiveAndEnabled { get { return enabledValue && gameObjectValue.activeInHierarchy; } }
    }
}
