// Stand-in for the Unity engine: a ball-and-socket joint for ragdoll limbs; it holds the connected body like any
// joint and keeps its axes and twist and swing limits as set.
namespace UnityEngine
{
    public class CharacterJoint : Joint
    {
        public Vector3 axis;
        public Vector3 swingAxis;
        public bool enablePreprocessing;
        public bool enableCollision;
        public bool enableProjection;
        public SoftJointLimit lowTwistLimit;
        public SoftJointLimit highTwistLimit;
        public SoftJointLimit swing1Limit;
        public SoftJointLimit swing2Limit;
    }
}
