// Stand-in for the Unity engine: a physics body; the frame loop lets it integrate each fixed step.
namespace UnityEngine
{
    public partial class Rigidbody : Component
    {
    }
}
