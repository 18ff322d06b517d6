// A stand-in for XInput.Wrapper: the members GamepadHelper calls. XInput gamepads can't be had
// here, so the wrapper is available but no pad is connected: Gamepad_1 stays at rest (nothing
// pressed, stick centred) and never raises StateChanged.
using System;
using System.Drawing;

namespace XInput.Wrapper
{
    public static class X
    {
        public static bool IsAvailable => true;

        public static Gamepad Gamepad_1 { get; } = new Gamepad();

        /// <summary>With no pad connected a poll never finds a change, so nothing is polled.</summary>
        public static void StartPolling(Gamepad gamepad)
        {
        }

        public class Gamepad
        {
            public event EventHandler StateChanged;

            /// <summary>Left stick, normalised to -1..1 on each axis.</summary>
            public PointF LStick_N => PointF.Empty;

            public bool Dpad_Up_up, Dpad_Up_down, Dpad_Down_up, Dpad_Down_down;
            public bool Dpad_Left_up, Dpad_Left_down, Dpad_Right_up, Dpad_Right_down;
            public bool A_up, A_down, B_up, B_down, X_up, X_down, Y_up, Y_down;
            public bool Start_up, Start_down, Back_up, Back_down;
        }
    }
}
