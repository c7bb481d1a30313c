// Stand-in for the Unity engine: the cross-fade an Animator layer is in, named "From -> To" (empty when none).
namespace UnityEngine
{
    public struct AnimatorTransitionInfo
    {
        readonly string name;

        internal AnimatorTransitionInfo(string name) { this.name = name; }

        public bool IsName(string name) { return !string.IsNullOrEmpty(this.name) && this.name == name; }
    }
}
