// Stand-in for UnityEngine.AvatarIKGoal (Unity engine): the hand or foot an inverse-kinematics call aims.
namespace UnityEngine
{
    public enum AvatarIKGoal
    {
        LeftFoot = 0,
        RightFoot = 1,
        LeftHand = 2,
        RightHand = 3
    }
}
