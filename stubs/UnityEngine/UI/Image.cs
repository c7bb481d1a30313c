// Stand-in for the Unity engine: a UI picture (UnityEngine.UI.Image), shown while enabled.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        // The UI box the image is laid out in; it is the object's own transform.
        public Transform rectTransform { get { return transform; } }
    }
}
