// Stand-in for the Unity engine: the base of the joints; a joint holds its connected body where it was when connected.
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
            connected.transform.position = transform.TransformPoint(offset);
            connected.velocity = Vector3.zero;
        }
    }
}
