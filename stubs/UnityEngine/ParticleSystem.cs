// Stand-in for the Unity engine: a particle effect that is started and stopped (the stand-in draws no particles).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }
}
