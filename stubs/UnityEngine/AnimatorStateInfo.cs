// Stand-in for the Unity engine: what an Animator layer is playing.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string name;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            this.name = name;
            this.normalizedTime = normalizedTime;
        }

        // Clip lengths played since the state began (1 at the end of the first play).
        public float normalizedTime { get; }

        public bool IsName(string name) { return this.name == name; }
    }
}
