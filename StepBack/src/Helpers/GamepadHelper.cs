/*
 * Turns XInput gamepad input into the program's key events. GamepadHelper hooks the first pad's
 * state-changed event when XInput is available, and once Run starts polling it builds a
 * GamePadState snapshot for each change and compares it with the previous one. A flag that goes
 * from false to true sends Program.Brk_OnKeyDown or Brk_OnKeyUp for its mapped console key.
 * GamePadState folds the left stick into the d-pad flags through static fields, so every snapshot
 * built, the first one included, changes state that all of them share.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.Linq;
using XInput.Wrapper;

namespace StepBack.Helpers
{
    public class GamepadHelper
    {
        /// <summary>
        /// Constructor that defaults the X360 gamepad as the controller to run
        /// </summary>
        public GamepadHelper()
        {
            // Without XInput nothing is hooked and prevState stays null; the handler is never
            // attached then, so it can rely on prevState being set.
            if (XInput.Wrapper.X.IsAvailable)
            {
                //Hook up State changed event of the Gamepad
                XInput.Wrapper.X.Gamepad_1.StateChanged +=
                    Gamepad_1_StateChanged;
  
                // This first snapshot is what the first change is compared against; building it
                // also seeds GamePadState's static stick range and last-direction flags.
                prevState = new GamePadState(XInput.Wrapper.X.Gamepad_1);
            }
        }

        /// <summary>
        /// Call after the constructor: events arrive only once polling has started, and only when
        /// XInput is available.
        /// </summary>
        public void Run()
        {
            if(XInput.Wrapper.X.IsAvailable)
            {
                // Start polling of the Gamepad
                XInput.Wrapper.X.StartPolling(XInput.Wrapper.X.Gamepad_1);
            }
        }

        /// <summary>
        /// Snapshot from the previous event, replaced at the end of every handler call.
        /// </summary>
        public GamePadState prevState = null;


        /// <summary>
        /// This event is called to report new gamepad state as key presses
        /// NOTE: it is called from a polling (on a timer event) thread
        /// </summary>
        void Gamepad_1_StateChanged(object sender, System.EventArgs e)
        {
            XInput.Wrapper.X.Gamepad gpd = (XInput.Wrapper.X.Gamepad) sender;

            GamePadState gamePadState = new GamePadState(gpd);


            // Each pair sends a key event only on a rising edge, false in prevState and true now.
            // A stick held left keeps Left_Down true across snapshots, so it sends one LeftArrow
            // down, not one per event.
            if (!prevState.Left_Down && gamePadState.Left_Down)
            {
                Program.Brk_OnKeyDown(ConsoleKey.LeftArrow);
            }

            if (!prevState.Left_Up && gamePadState.Left_Up)
            {
                Program.Brk_OnKeyUp(ConsoleKey.LeftArrow);
            }

            if (!prevState.Right_Down && gamePadState.Right_Down)
            {
                Program.Brk_OnKeyDown(ConsoleKey.RightArrow);
            }

            if (!prevState.Right_Up && gamePadState.Right_Up)
            {
                Program.Brk_OnKeyUp(ConsoleKey.RightArrow);
            }

            if (!prevState.Up_Down && gamePadState.Up_Down)
            {
                Program.Brk_OnKeyDown(ConsoleKey.UpArrow);
            }

            if (!prevState.Up_Up && gamePadState.Up_Up)
            {
                Program.Brk_OnKeyUp(ConsoleKey.UpArrow);
            }

            if (!prevState.Down_Down && gamePadState.Down_Down)
            {
                Program.Brk_OnKeyDown(ConsoleKey.DownArrow);
            }

            if (!prevState.Down_Up && gamePadState.Down_Up)
            {
                Program.Brk_OnKeyUp(ConsoleKey.DownArrow);
            }

            // X sends Backspace, while A, Y and B all send Spacebar, so two of them pressed in the
            // same event send Spacebar down twice.
            if (!prevState.X_Down && gamePadState.X_Down)
            {
                Program.Brk_OnKeyDown(ConsoleKey.Backspace);
            }

            if (!prevState.X_Up && gamePadState.X_Up)
            {
                Program.Brk_OnKeyUp(ConsoleKey.Backspace);
            }

            if (!prevState.A_Down && gamePadState.A_Down)
            {
                Program.Brk_OnKeyDown(ConsoleKey.Spacebar);
            }

            if (!prevState.A_Up && gamePadState.A_Up)
            {
                Program.Brk_OnKeyUp(ConsoleKey.Spacebar);
            }

            if (!prevState.Y_Down && gamePadState.Y_Down)
            {
                Program.Brk_OnKeyDown(ConsoleKey.Spacebar);
            }

            if (!prevState.Y_Up && gamePadState.Y_Up)
            {
                Program.Brk_OnKeyUp(ConsoleKey.Spacebar);
            }

            if (!prevState.B_Down && gamePadState.B_Down)
            {
                Program.Brk_OnKeyDown(ConsoleKey.Spacebar);
            }

            if (!prevState.B_Up && gamePadState.B_Up)
            {
                Program.Brk_OnKeyUp(ConsoleKey.Spacebar);
            }

            if (!prevState.Start_Down && gamePadState.Start_Down)
            {
                Program.Brk_OnKeyDown(ConsoleKey.Enter);
            }

            if (!prevState.Start_Up && gamePadState.Start_Up)
            {
                Program.Brk_OnKeyUp(ConsoleKey.Enter);
            }


            if (!prevState.Select_Down && gamePadState.Select_Down)
            {
                Program.Brk_OnKeyDown(ConsoleKey.Escape);
            }

            if (!prevState.Select_Up && gamePadState.Select_Up)
            {
                Program.Brk_OnKeyUp(ConsoleKey.Escape);
            }

            // Must stay last, since every comparison above reads the old snapshot.
            prevState = gamePadState;
        }
    }


    public class GamePadState
    {
        //Bool Keys
        public Boolean Left_Up = false;
        public Boolean Left_Down = false;

        public Boolean Right_Up = false;
        public Boolean Right_Down = false;

        public Boolean Up_Up = false;
        public Boolean Up_Down = false;

        public Boolean Down_Up = false;
        public Boolean Down_Down = false;



        public Boolean A_Up = false;
        public Boolean A_Down = false;

        public Boolean B_Up = false;
        public Boolean B_Down = false;

        public Boolean X_Up = false;
        public Boolean X_Down = false;

        public Boolean Y_Up = false;
        public Boolean Y_Down = false;

        public Boolean Start_Up = false;
        public Boolean Start_Down = false;

        public Boolean Select_Up = false;
        public Boolean Select_Down = false;


        /// <summary>
        /// Stick range seen so far, shared by all snapshots: it starts at plus or minus the dead
        /// zone and only widens as the stick goes further out.
        /// </summary>
        public static double minimumX = -deadzone;
        public static double minimumY = -deadzone;
        public static double maximumX = deadzone;
        public static double maximumY = deadzone;
        /// <summary>
        /// Stick directions in the last snapshot built; a direction that was on and is now off sets
        /// that direction's _Up flag.
        /// </summary>
        public static bool analogLastUp = false;
        public static bool analogLastDown = false;
        public static bool analogLastLeft = false;
        public static bool analogLastRight = false;
        /// <summary>
        /// Both the starting range and the share of the seen range the stick must pass to count as
        /// a direction.
        /// </summary>
        private const double deadzone = 0.69;

        public GamePadState(XInput.Wrapper.X.Gamepad gpd)
        {
            //Handles bounds
            float analogXNormal = gpd.LStick_N.X;
            float analogYNormal = gpd.LStick_N.Y * -1; //Flip the Y so up is down, consistent with buttons

            // The range widens before the thresholds below are taken, so the current reading
            // counts toward its own threshold.
            if (analogYNormal < minimumY)
            {
                minimumY = analogYNormal;
            }

            if (analogXNormal < minimumX)
            {
                minimumX = analogXNormal;
            }

            if (analogYNormal > maximumY)
            {
                maximumY = analogYNormal;
            }

            if (analogXNormal > maximumX)
            {
                maximumX = analogXNormal;
            }

            // A direction needs 69% of the furthest reading seen that way. With no wider reading
            // yet, minimumY is -0.69 and up needs Y below -0.4761; once the stick has reached
            // -1.0, up needs Y below -0.69.
            bool up = analogYNormal < deadzone * minimumY;
            bool down = analogYNormal > deadzone * maximumY;

            bool left = analogXNormal < deadzone * minimumX;
            bool right = analogXNormal > deadzone * maximumX;

            bool upChanged = up != analogLastUp;
            bool downChanged = down != analogLastDown;

            bool leftChanged = left != analogLastLeft;
            bool rightChanged = right != analogLastRight;

            // A stick release sets _Up only in the one snapshot where the direction turns off,
            // while _Down stays true for as long as the stick is held; either the d-pad or the
            // stick can set each flag.
            Left_Up = gpd.Dpad_Left_up || (leftChanged && !left);
            Left_Down = gpd.Dpad_Left_down || left;


            Right_Up = gpd.Dpad_Right_up || (rightChanged && !right);
            Right_Down = gpd.Dpad_Right_down || right;


            Up_Up = gpd.Dpad_Up_up || (upChanged && !up);
            Up_Down = gpd.Dpad_Up_down || up;


            Down_Up = gpd.Dpad_Down_up || (downChanged && !down);
            Down_Down = gpd.Dpad_Down_down || down;

            // Saved after the changed flags are worked out, so the next snapshot compares against
            // this one.
            analogLastUp = up;
            analogLastDown = down;
            analogLastLeft = left;
            analogLastRight = right;


            A_Up = gpd.A_up;
            A_Down = gpd.A_down;

            B_Up = gpd.B_up;
            B_Down = gpd.B_down;

            X_Up = gpd.X_up;
            X_Down = gpd.X_down;

            Y_Up = gpd.Y_up;
            Y_Down = gpd.Y_down;

            Start_Up = gpd.Start_up;
            Start_Down = gpd.Start_down;

            Select_Up = gpd.Back_up;
            Select_Down = gpd.Back_down;
        }

        public GamePadState()
        {
            
        }

    }

    
}
