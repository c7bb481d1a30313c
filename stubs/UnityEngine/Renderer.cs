// Stand-in for the Unity engine: the base of the renderers (on/off and the materials it draws with).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public virtual bool enabled { get; set; } = true;
        Material[] shared = new Material[0];
        // Copies made by material/materials; they belong to this renderer and are not copied again.
        List<Material> owned = new List<Material>();

        internal override void ResetEngineState() { owned = new List<Material>(); }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                if (shared.Length == 0) shared = new Material[1];
                shared[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = (Material[])value.Clone(); }
        }

        // Reading it gives this renderer its own copy of the first material.
        public Material material
        {
            get { return shared.Length > 0 ? Own(0) : null; }
            set { sharedMaterial = value; }
        }

        // Reading it gives this renderer its own copies of all its materials.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < shared.Length; i++) Own(i);
                return (Material[])shared.Clone();
            }
            set { sharedMaterials = value; }
        }

        Material Own(int i)
        {
            if (shared[i] != null && !owned.Contains(shared[i]))
            {
                shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
                owned.Add(shared[i]);
            }
            return shared[i];
        }
    }
}
