// Stand-in for the Unity engine: a perspective camera; Camera.main is the first active one tagged "MainCamera".
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Vertical field of view in degrees.
        public float fieldOfView { get; set; } = 60f;

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.Objects)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    var camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled) return camera;
                }
                return null;
            }
        }

        // Projects a world point onto the screen in pixels (origin bottom left); z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float focal = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(
                (p.x * focal / aspect / p.z + 1f) * 0.5f * Screen.width,
                (p.y * focal / p.z + 1f) * 0.5f * Screen.height,
                p.z);
        }
    }
}
