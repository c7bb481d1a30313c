// Stand-in for the Unity ad service (not rebuilt): what to call when an ad has been shown.
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
