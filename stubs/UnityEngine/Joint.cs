// Stand-in for the Unity engine: the base of the joints; a joint holds its connected body where it was when connected
// (moving the whole body the connected one is a part of; a part of its own body is held already).
namespace UnityEngine
{
    public class Joint : Component
    {
        Rigidbody connected;
        Vector3 offset;

        public Rigidbody connectedBody
        {
            get { return connected; }
            set
            {
                connected = value;
                if (value != null) offset = transform.InverseTransformPoint(value.transform.position);
            }
        }

        // Called by the frame loop each fixed step, after the bodies have moved.
        internal void Hold()
        {
            if (!connected) return;
            var body = connected.Outer();
            var own = GetComponentInParent<Rigidbody>();
            if (own != null && own.Outer() == body) return;
            body.transform.position += transform.TransformPoint(offset) - connected.transform.position;
            body.velocity = Vector3.zero;
        }
    }
}
