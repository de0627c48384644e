// Stand-ins for third-party assets the scripts call: the Standard Assets' cross-platform input
// (touch buttons, pressed by the host's part) and the CoverShooter character components, with
// just the members the scripts use.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, int> down = new Dictionary<string, int>();

        /// <summary>The button reads as down in the next frame.</summary>
        public static void SetButtonDown(string name) => down[name] = Time.frameCount + 1;
        public static bool GetButtonDown(string name) => down.TryGetValue(name, out var frame) && frame == Time.frameCount;
    }
}

namespace CoverShooter
{
    public class CharacterHealth : MonoBehaviour
    {
        public float Health = 100, MaxHealth = 100;
    }

    public class CharacterMotor : MonoBehaviour
    {
        public bool IsAlive = true;
    }

    public class ThirdPersonCamera : MonoBehaviour { }
}
