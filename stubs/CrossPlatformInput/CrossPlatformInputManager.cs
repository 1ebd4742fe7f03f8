// Stand-in for the CrossPlatformInputManager of Unity's standard assets (CrossPlatformInput):
// the game's whole input layer, named virtual buttons and axes. The on-screen controls and the
// host (example/, tests) set them; the scripts read them. Nothing is pressed by default.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private sealed class VirtualButton
        {
            public bool pressed;
            public int pressedFrame = -1;
        }

        private static readonly Dictionary<string, VirtualButton> s_Buttons = new Dictionary<string, VirtualButton>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        // ---- read by the scripts ----

        /// <summary>True from SetButtonDown until SetButtonUp.</summary>
        public static bool GetButton(string name)
        {
            VirtualButton b;
            return name != null && s_Buttons.TryGetValue(name, out b) && b.pressed;
        }

        /// <summary>True during exactly the one frame after the press (the loop advances Time.frameCount at each frame's start).</summary>
        public static bool GetButtonDown(string name)
        {
            VirtualButton b;
            return name != null && s_Buttons.TryGetValue(name, out b) && b.pressedFrame == Time.frameCount;
        }

        public static float GetAxis(string name)
        {
            float v;
            return name != null && s_Axes.TryGetValue(name, out v) ? v : 0f;
        }

        // ---- set by the on-screen controls and the host ----

        public static void SetButtonDown(string name)
        {
            VirtualButton b = Button(name);
            b.pressed = true;
            b.pressedFrame = Time.frameCount + 1;
        }

        public static void SetButtonUp(string name)
        {
            Button(name).pressed = false;
        }

        public static void SetAxis(string name, float value)
        {
            s_Axes[name] = value;
        }

        public static void SetAxisZero(string name)
        {
            s_Axes[name] = 0f;
        }

        /// <summary>Releases every button and zeroes every axis (for a host starting a fresh run).</summary>
        public static void Reset()
        {
            s_Buttons.Clear();
            s_Axes.Clear();
        }

        private static VirtualButton Button(string name)
        {
            VirtualButton b;
            if (!s_Buttons.TryGetValue(name, out b))
            {
                b = new VirtualButton();
                s_Buttons[name] = b;
            }
            return b;
        }
    }
}
