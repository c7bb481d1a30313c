// Stand-in for the Unity engine: a line drawn through a list of points.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the points in a list that positionCount trims from the end or pads with zero vectors;
    /// both widths start at 1.
    /// </summary>
    public class LineRenderer : Renderer
    {
        List<Vector3> positions = new List<Vector3>();
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public int positionCount
        {
            get { return positions.Count; }
            set
            {
                if (value < positions.Count) positions.RemoveRange(value, positions.Count - value);
                while (positions.Count < value) positions.Add(Vector3.zero);
            }
        }

        public void SetVertexCount(int count) { positionCount = count; }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }

        public Vector3 GetPosition(int index) { return positions[index]; }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }
}
