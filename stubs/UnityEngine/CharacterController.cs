// Stand-in for the Unity engine: a walking capsule moved by Move. It slides freely sideways and, going down, stops
// on the first solid (non-trigger) collider below it, which makes it grounded; a top up to stepOffset above its feet
// is stepped onto.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public float stepOffset = 0.3f;

        public bool isGrounded { get; private set; }

        public override Bounds bounds
        {
            get { return WorldBox(center, new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius)); }
        }

        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            transform.position += new Vector3(motion.x, 0f, motion.z);
            isGrounded = false;
            float fall = -motion.y;
            if (fall >= 0f)
            {
                // The capsule's own object and its children (its ragdoll limbs) are not ground.
                var b = bounds;
                var from = new Vector3(b.center.x, b.min.y + stepOffset, b.center.z);
                if (Physics.Cast(from, Vector3.down, out RaycastHit hit, stepOffset + fall, ~0, false, transform))
                {
                    fall = hit.distance - stepOffset;
                    isGrounded = true;
                }
            }
            transform.position += Vector3.down * fall;
        }
    }
}
