// Stand-in for the Standard Assets cross-platform input manager: an axis reads 0 (no tilt) until
// the host sets it with SetAxisRaw.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxisRaw(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) ? value : 0f;
        }

        public static void SetAxisRaw(string name, float value)
        {
            axes[name] = value;
        }
    }
}
