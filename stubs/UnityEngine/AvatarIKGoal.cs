// Stand-in for the Unity engine: the limbs an Animator can reach with IK.
namespace UnityEngine
{
    public enum AvatarIKGoal
    {
        LeftFoot,
        RightFoot,
        LeftHand,
        RightHand
    }
}
