// Stand-in for the Unity engine: a path worked out by NavMesh.CalculatePath, as its corner points.
namespace UnityEngine.AI
{
    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }
}
