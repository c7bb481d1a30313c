// Stand-in for the Unity engine: a point found on the navigation mesh.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }
}
