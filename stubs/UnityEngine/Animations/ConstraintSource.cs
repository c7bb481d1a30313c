// Stand-in for the Unity engine: one source of a constraint, the transform followed and its weight.
namespace UnityEngine.Animations
{
    public struct ConstraintSource
    {
        public Transform sourceTransform { get; set; }
        public float weight { get; set; }
    }
}
