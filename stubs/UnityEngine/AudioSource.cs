// Stand-in for the Unity engine: a sound source; it prints what it plays when Engine.PrintSound is on.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        bool playing;
        float startTime;

        // A copy does not go on playing what its original played.
        internal override void ResetEngineState() { playing = false; }

        // A looping clip plays until Stop; a single one ends after its length (at this pitch).
        public bool isPlaying
        {
            get { return playing && clip != null && (loop || (Time.time - startTime) * Mathf.Abs(pitch) < clip.length); }
        }

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            playing = true;
            startTime = Time.time;
            Print(clip);
        }

        public void Stop() { playing = false; }

        // Plays the clip once over whatever this source plays, without touching clip or isPlaying.
        public void PlayOneShot(AudioClip clip)
        {
            if (isActiveAndEnabled) Print(clip);
        }

        static void Print(AudioClip clip)
        {
            if (Engine.PrintSound && clip != null) Console.WriteLine("[SE] " + clip.name);
        }
    }
}
