// Stand-in for the Unity engine: the renderer of a 2D sprite; the files only switch it on and off (Renderer.enabled).
// With Engine.PrintUi on, each switch after the scene is built prints "[2D] <path>: shown" or "hidden".
using System;

namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public override bool enabled
        {
            get { return base.enabled; }
            set
            {
                if (base.enabled == value) return;
                base.enabled = value;
                if (Engine.PrintUi && Engine.loading == 0) Console.WriteLine("[2D] " + Engine.Path(transform) + ": " + (value ? "shown" : "hidden"));
            }
        }
    }
}
