// Stand-in for the Unity engine: the base of the colliders; the frame loop sends trigger messages when their bounds overlap.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // The collider's box in world space; each shape works out its own.
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        // The bounds the physics scene holds: those of the last physics step (queries do not see moves made since).
        int step = -1;
        Bounds stepBounds;
        internal Bounds physicsBounds { get { if (step != Engine.physicsStep) { stepBounds = bounds; step = Engine.physicsStep; } return stepBounds; } }

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        // The world bounds of a local box, turned and scaled with the transform.
        internal Bounds WorldBox(Vector3 localCenter, Vector3 localSize)
        {
            var b = new Bounds(transform.TransformPoint(localCenter), Vector3.zero);
            var h = localSize * 0.5f;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                b.Encapsulate(transform.TransformPoint(localCenter + corner));
            }
            return b;
        }
    }
}
