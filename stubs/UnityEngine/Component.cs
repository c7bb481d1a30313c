// Stand-in for the Unity engine: a part attached to a GameObject.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Forwards name, tag, component lookups and messages to the GameObject held in
    /// gameObjectValue.
    /// </summary>
    public class Component : Object
    {
        internal GameObject gameObjectValue;
        internal bool awoken;

        public GameObject gameObject { get { return gameObjectValue; } }

        public Transform transform { get { return gameObjectValue.transform; } }

        public override string name { get { return gameObjectValue.name; } set { gameObjectValue.name = value; } }

        public string tag { get { return gameObjectValue.tag; } set { gameObjectValue.tag = value; } }

        // Clears what a copy must not share with its original (coroutines, invokes, start state).
        internal virtual void ResetEngineState() { awoken = false; }

        public bool CompareTag(string t) { return gameObjectValue.tag == t; }

        public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }

        public Component GetComponent(Type type) { return gameObjectValue.GetComponent(type); }

        public Component GetComponent(string type) { return gameObjectValue.GetComponent(type); }

        public T[] GetComponents<T>() { return gameObjectValue.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return gameObjectValue.GetComponentInChildren<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectValue.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>() { return gameObjectValue.GetComponentsInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectValue.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return gameObjectValue.GetComponentInParent<T>(); }

        public T[] GetComponentsInParent<T>() { return gameObjectValue.GetComponentsInParent<T>(); }

        public void SendMessage(string methodName) { gameObjectValue.SendMessage(methodName); }

        public void SendMessage(string methodName, object value) { gameObjectValue.SendMessage(methodName, value); }

        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectValue.SendMessage(methodName, value, options); }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObjectValue.BroadcastMessage(methodName, value, options);
        }
    }
}
