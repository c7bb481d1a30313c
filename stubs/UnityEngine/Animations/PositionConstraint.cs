// Stand-in for the Unity engine: a component that keeps its object at the weighted position of its sources plus an
// offset, without turning it; the frame loop applies it each frame after the scripts' Update.
using System.Collections.Generic;

namespace UnityEngine.Animations
{
    public class PositionConstraint : Behaviour
    {
        readonly List<ConstraintSource> sources = new List<ConstraintSource>();

        public Vector3 translationOffset { get; set; }
        public bool constraintActive { get; set; }

        public int AddSource(ConstraintSource source)
        {
            sources.Add(source);
            return sources.Count - 1;
        }

        internal void Apply()
        {
            if (!constraintActive || !enabled) return;
            Vector3 sum = Vector3.zero;
            float weights = 0f;
            foreach (var s in sources)
            {
                if (!s.sourceTransform) continue;
                sum += s.sourceTransform.position * s.weight;
                weights += s.weight;
            }
            if (weights > 0f) transform.position = sum / weights + translationOffset;
        }
    }
}
