// Stand-in for the Unity engine: an animation state machine reduced to plain state. CrossFade sets the current
// state; a trigger plays its own state once (one clip length) and then returns to the state it interrupted.
// Parameters, IK goals and look-at settings are stored as given; switched off, it drops its parameters and state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
        Dictionary<AvatarIKGoal, int> ikFrames = new Dictionary<AvatarIKGoal, int>();
        Dictionary<AvatarIKGoal, Quaternion> ikRotations = new Dictionary<AvatarIKGoal, Quaternion>();
        Dictionary<AvatarIKGoal, float> ikPositionWeights = new Dictionary<AvatarIKGoal, float>();
        Dictionary<AvatarIKGoal, float> ikRotationWeights = new Dictionary<AvatarIKGoal, float>();
        string state = "";
        string from = "";
        string back;            // the state a trigger's state returns to; null while the current state stays
        float entered;          // Time.time when the current state began
        float blend;            // seconds of the cross-fade into the current state
        float played;           // clip seconds played up to the time mark
        float mark;
        float speedValue = 1f;

        // Seconds each state's clip lasts; a state not listed lasts one second. Set by whoever builds the scene.
        public Dictionary<string, float> clipLengths = new Dictionary<string, float>();

        public Vector3 bodyPosition { get; set; }

        // The look-at settings last given, for whoever checks the pose.
        public Vector3 lookAtPosition;
        public float lookAtWeight, lookAtBodyWeight, lookAtHeadWeight, lookAtEyesWeight, lookAtClampWeight;

        // Playback rate of the current state; 0 holds it.
        public float speed
        {
            get { return speedValue; }
            set
            {
                played = Played();
                mark = Time.time;
                speedValue = value;
            }
        }

        float Played() { return played + (Time.time - mark) * speedValue; }

        float Length(string name) { return clipLengths.TryGetValue(name, out var l) ? l : 1f; }

        void Enter(string name, float normalizedDuration, bool once)
        {
            Settle();
            if (!once) back = null;
            else if (back == null) back = state;
            blend = normalizedDuration * Length(state);
            from = state;
            state = name;
            entered = mark = Time.time;
            played = 0f;
        }

        // A trigger's state that has played its clip through gives way to the state it interrupted.
        void Settle()
        {
            if (back == null || Played() < Length(state)) return;
            float end = speedValue > 0f ? Time.time - (Played() - Length(state)) / speedValue : Time.time;
            from = state;
            state = back;
            back = null;
            blend = 0f;
            entered = mark = end;
            played = (Time.time - end) * speedValue;
        }

        bool InTransition { get { return Time.time < entered + blend; } }

        // Switched off, it lets go of its controller's parameters and state, as keepAnimatorStateOnDisable is false.
        internal override void SwitchedOff()
        {
            bools.Clear();
            floats.Clear();
            ints.Clear();
            Enter("", 0f, false);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            Enter(stateName, normalizedTransitionDuration, false);
        }

        public void SetTrigger(string name) { Enter(name, 0f, true); }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public void SetInteger(string name, int value) { ints[name] = value; }

        // During a cross-fade the current state is still the one being left, as in the engine.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Settle();
            return new AnimatorStateInfo(InTransition ? from : state, Played() / Length(state));
        }

        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex)
        {
            Settle();
            return new AnimatorTransitionInfo(InTransition ? from + " -> " + state : "");
        }

        // An IK goal set this frame, otherwise where the goal's bone is (the child named like the goal).
        public Vector3 GetIKPosition(AvatarIKGoal goal)
        {
            if (ikFrames.TryGetValue(goal, out var frame) && frame == Time.frameCount) return ikPositions[goal];
            var bone = FindBone(transform, goal.ToString());
            return bone != null ? bone.position : transform.position;
        }

        static Transform FindBone(Transform t, string name)
        {
            foreach (Transform child in t)
            {
                var found = child.name == name ? child : FindBone(child, name);
                if (found != null) return found;
            }
            return null;
        }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition)
        {
            ikPositions[goal] = goalPosition;
            ikFrames[goal] = Time.frameCount;
        }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikPositionWeights[goal] = value; }

        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { ikRotations[goal] = goalRotation; }

        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { ikRotationWeights[goal] = value; }

        public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }

        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight)
        {
            lookAtWeight = weight;
            lookAtBodyWeight = bodyWeight;
            lookAtHeadWeight = headWeight;
            lookAtEyesWeight = eyesWeight;
            lookAtClampWeight = clampWeight;
        }
    }
}
