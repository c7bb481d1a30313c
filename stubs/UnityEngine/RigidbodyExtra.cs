// Stand-in for the Unity engine: a Rigidbody's motion state; each fixed step it falls under gravity, slows by
// its drag and moves and turns by its velocities, unless kinematic. A fall stops on the first solid collider below.
namespace UnityEngine
{
    public partial class Rigidbody
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;     // radians per second about each world axis
        public float mass = 1f;
        public float drag;
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            var body = Outer();
            body.velocity += mode == ForceMode.Impulse ? force / body.mass : force;
        }

        // The stand-in has no joints between a ragdoll's limbs: a body inside a moving (not kinematic) one is a part of
        // the outermost such body, which a push on it moves and which it moves with.
        internal Rigidbody Outer()
        {
            var outer = this;
            for (var t = transform.parent; t != null; t = t.parent)
            {
                var rb = t.GetComponent<Rigidbody>();
                if (rb != null && !rb.isKinematic) outer = rb;
            }
            return outer;
        }

        internal void Integrate(float dt)
        {
            if (isKinematic || Outer() != this) return;
            if (useGravity) velocity += new Vector3(0f, -9.81f, 0f) * dt;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            var step = velocity * dt;
            if (step.y < 0f)
            {
                var col = GetComponent<Collider>();
                var from = transform.position;
                if (col != null) from.y = col.bounds.min.y;
                from.y += 0.01f;
                if (Physics.Cast(from, Vector3.down, out RaycastHit hit, 0.01f - step.y, ~0, false, transform))
                {
                    step.y = 0.01f - hit.distance;
                    velocity.y = 0f;
                }
            }
            transform.position += step;
            if (angularVelocity != Vector3.zero)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }
}
