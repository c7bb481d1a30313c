// Stand-in for the Unity engine: a navigation agent; it says whether it drives its transform's position and turn.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public bool updatePosition = true;
        public bool updateRotation = true;
    }
}
