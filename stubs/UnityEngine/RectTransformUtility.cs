// Stand-in for the Unity engine: helpers that place UI elements over the world.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // The screen point in pixels (origin bottom left) where the camera sees the world point.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam.WorldToScreenPoint(worldPoint);
        }
    }
}
