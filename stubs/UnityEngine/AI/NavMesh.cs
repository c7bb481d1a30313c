// Stand-in for the Unity engine: the navigation mesh, taken to cover the tops of all fixed solid colliders (those
// with no body), and every path is the straight line between its ends.
namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            bool found = false;
            foreach (var c in Engine.Colliders)
            {
                if (c.destroyed || !c.enabled || c.isTrigger || c is CharacterController || c.attachedRigidbody != null) continue;
                if (!c.gameObject.activeInHierarchy) continue;
                var b = c.bounds;
                if (sourcePosition.x < b.min.x || sourcePosition.x > b.max.x || sourcePosition.z < b.min.z || sourcePosition.z > b.max.z) continue;
                float d = Mathf.Abs(b.max.y - sourcePosition.y);
                if (d > maxDistance || (found && d >= Mathf.Abs(hit.position.y - sourcePosition.y))) continue;
                hit.position = new Vector3(sourcePosition.x, b.max.y, sourcePosition.z);
                found = true;
            }
            return found;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }
}
