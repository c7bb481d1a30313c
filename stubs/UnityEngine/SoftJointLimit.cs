// Stand-in for the Unity engine: an angle limit of a CharacterJoint, in degrees.
namespace UnityEngine
{
    public struct SoftJointLimit
    {
        public float limit;
    }
}
