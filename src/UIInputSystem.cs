/*
 * Wraps the four gamepads, one UIController per PlayerIndex, together with the keyboard, and
 * answers menu-style input questions about them. Update must run once per frame before any query:
 * it advances every controller and shifts the keyboard snapshots that the key-press checks
 * compare. Per-player methods forward to the controller at index (int)Which. The "OnAnyController"
 * methods scan players One to Four, stop at the first match and record that player in
 * LastControllerPressed. The directional stick helpers use a per-controller LeftStickBlockTimer,
 * so a held stick is not reported again while that timer is nonzero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace UILibrary
{
    public class UIInputSystem
    {
        /// <summary>
        /// Loop counter kept as a field rather than a local, so the constructor, Update and several
        /// scanning methods all write this same member.
        /// </summary>
        int i;
        public bool PauseUpdate = false;
        /// <summary>
        /// Read on every StartAutoVibrate call, so it can be switched at any time.
        /// </summary>
        public bool DisableAutoVibrate = false;
        /// <summary>
        /// Indexed by (int)PlayerIndex: One through Four map to 0 through 3, which is why the
        /// constructor creates the controllers in that order.
        /// </summary>
        UIController[] Controller;
        KeyboardState CurrentKeyboardState;
        /// <summary>
        /// Snapshot from the Update before the latest one. It starts with no keys down, so no key
        /// can read as released until two Updates have run.
        /// </summary>
        KeyboardState LastKeyboardState;
        /// <summary>
        /// Written by each any-controller method that finds a match; the per-player methods leave
        /// it unchanged. It starts as player One.
        /// </summary>
        public PlayerIndex LastControllerPressed = PlayerIndex.One;
        public UIInputSystem()
        {
            if (PauseUpdate) return;
            Controller = new UIController[] { new UIController(PlayerIndex.One), new UIController(PlayerIndex.Two),
            new UIController(PlayerIndex.Three),new UIController(PlayerIndex.Four)};
            // Each controller is reset once so it begins from a known state before the first
            // Update.
            for (i = 0; i < Controller.Length; i++)
            {
                Controller[i].Reset();
            }
        }

        void Reset(PlayerIndex Which)
        {
            Controller[(int)Which].Reset();
        }

        /// <summary>
        /// Vibration itself is left to the controller; this method only applies the
        /// DisableAutoVibrate switch.
        /// </summary>
        public void StartAutoVibrate(PlayerIndex Which)
        {
            if (DisableAutoVibrate) return;
            Controller[(int)Which].VibrateController();
        }

        /// <summary>
        /// Calls ResetButtons on all four controllers, a different call from the Reset used at
        /// construction.
        /// </summary>
        public void ResetControllers()
        {
            for (i = 0; i < Controller.Length; i++)
            {
                Controller[i].ResetButtons();
            }
        }
        /// <summary>
        /// Returns the snapshot read by the last Update, so repeated calls within one frame agree.
        /// </summary>
        public KeyboardState GetKeyboardState()
        {
            return CurrentKeyboardState;
        }

        /// <summary>
        /// Order matters: the controllers are updated first, then LastKeyboardState takes the
        /// previous snapshot before a new one is read. TimePassed is passed unchanged to each
        /// controller.
        /// </summary>
        public void Update(float TimePassed)
        {
            for (i = 0; i < Controller.Length; i++)
            {
                Controller[i].Update(TimePassed);
            }
            LastKeyboardState = CurrentKeyboardState;
            CurrentKeyboardState = Keyboard.GetState();
        }

        public bool IsControllerConnected(PlayerIndex Which)
        {
            return  Controller[(int)Which].IsControllerConnected();
        }

        public bool IsControllerDisconnected(PlayerIndex Which)
        {
            return  Controller[(int)Which].IsControllerDisconnected();
        }

        /// <summary>
        /// Scans One to Four. If two players press Start in the same frame, the lower index wins
        /// and the rest are not checked in this call.
        /// </summary>
        public bool HasStartBeenPressedOnAnyController()
        {
            for (i = 0; i < Controller.Length; i++)
            {
                if (Controller[i].HasStartBeenPressed())
                {
                    LastControllerPressed = Controller[i].Number;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reports a left move only when X is below -0.1 and this controller's LeftStickBlockTimer
        /// is exactly 0. It then sets the timer to BlockCounter, so later calls return false until
        /// the timer reads 0 again. For example, with BlockCounter 0.2 a held stick gives one true
        /// and then false while the timer is nonzero. All four direction methods share the same
        /// timer, so a move in one direction blocks the others as well.
        /// </summary>
        public bool LeftStickPressedLeft(PlayerIndex Which, double BlockCounter)
        {
            if ((GetLeftStickXPosition(Which) < -0.1f) && (Controller[(int)Which].LeftStickBlockTimer == 0f))
            {
                Controller[(int)Which].LeftStickBlockTimer = BlockCounter;
                return true;
            }
            return false;
        }

        public bool LeftStickPressedRight(PlayerIndex Which, double BlockCounter)
        {
            if ((GetLeftStickXPosition(Which) > 0.1f) && (Controller[(int)Which].LeftStickBlockTimer == 0f))
            {
                Controller[(int)Which].LeftStickBlockTimer = BlockCounter;
                return true;
            }
            return false;
        }

        public bool LeftStickPressedUp(PlayerIndex Which, double BlockCounter)
        {
            if ((GetLeftStickYPosition(Which) > 0.1f) && (Controller[(int)Which].LeftStickBlockTimer == 0f))
            {
                Controller[(int)Which].LeftStickBlockTimer = BlockCounter;
                return true;
            }
            return false;
        }

        public bool LeftStickPressedDown(PlayerIndex Which, double BlockCounter)
        {
            if ((GetLeftStickYPosition(Which) < -0.1f) && (Controller[(int)Which].LeftStickBlockTimer == 0f))
            {
                Controller[(int)Which].LeftStickBlockTimer = BlockCounter;
                return true;
            }
            return false;
        }

        public bool HasBackBeenPressedOnAnyController()
        {
            for (i = 0; i < Controller.Length; i++)
            {
                if (Controller[i].HasBackBeenPressed())
                {
                    LastControllerPressed = Controller[i].Number;
                    return true;
                }
            }
            return false;
        }

        public bool HasABeenPressedOnAnyController()
        {
            foreach (UIController V in Controller)
            {
                if (V.HasABeenPressed())
                {
                    LastControllerPressed = V.Number;
                    return true;
                }
            }
            return false;
        }

        public bool HasYBeenPressedOnAnyController()
        {
            foreach (UIController V in Controller)
            {
                if (V.HasYBeenPressed())
                {
                    LastControllerPressed = V.Number;
                    return true;
                }
            }
            return false;
        }

        public bool HasDPadUpBeenPressedOnAnyController()
        {
            foreach (UIController V in Controller)
            {
                if (V.HasDPadUpBeenPressed())
                {
                    LastControllerPressed = V.Number;
                    return true;
                }
            }
            return false;
        }

        public bool HasDPadDownBeenPressedOnAnyController()
        {
            foreach (UIController V in Controller)
            {
                if (V.HasDPadDownBeenPressed())
                {
                    LastControllerPressed = V.Number;
                    return true;
                }
            }
            return false;
        }

        public bool HasDPadLeftBeenPressedOnAnyController()
        {
            foreach (UIController V in Controller)
            {
                if (V.HasDPadLeftBeenPressed())
                {
                    LastControllerPressed = V.Number;
                    return true;
                }
            }
            return false;
        }

        public bool HasDPadRightBeenPressedOnAnyController()
        {
            foreach (UIController V in Controller)
            {
                if (V.HasDPadRightBeenPressed())
                {
                    LastControllerPressed = V.Number;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike the blocked stick helpers, these four joystick scans use a wider 0.25 threshold
        /// and no timer, so they return true on each call while the stick stays past it.
        /// </summary>
        public bool IsLeftJoystickDownBeenPressedOnAnyController()
        {
            foreach (UIController V in Controller)
            {
                if (V.GetLeftStickYPosition() < -0.25f)
                {
                    LastControllerPressed = V.Number;
                    return true;
                }
            }
            return false;
        }

        public bool IsLeftJoystickUpBeenPressedOnAnyController()
        {
            foreach (UIController V in Controller)
            {
                if (V.GetLeftStickYPosition() > 0.25f)
                {
                    LastControllerPressed = V.Number;
                    return true;
                }
            }
            return false;
        }

        public bool IsLeftJoystickLeftBeenPressedOnAnyController()
        {
            foreach (UIController V in Controller)
            {
                if (V.GetLeftStickXPosition() < -0.25f)
                {
                    LastControllerPressed = V.Number;
                    return true;
                }
            }
            return false;
        }

        public bool IsLeftJoystickRightBeenPressedOnAnyController()
        {
            foreach (UIController V in Controller)
            {
                if (V.GetLeftStickXPosition() > 0.25f)
                {
                    LastControllerPressed = V.Number;
                    return true;
                }
            }
            return false;
        }

        public bool HasBBeenPressedOnAnyController()
        {
            foreach (UIController V in Controller)
            {
                if (V.HasBBeenPressed())
                {
                    LastControllerPressed = V.Number;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The per-player queries below forward straight to that player's controller, with no scan
        /// and no change to LastControllerPressed. Which must be One to Four, or the array index is
        /// out of range.
        /// </summary>
        public bool StartPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].HasStartBeenPressed();
        }

        public bool APressed(PlayerIndex Which)
        {
            return Controller[(int)Which].HasABeenPressed();
        }

        public bool RightStickClicked(PlayerIndex Which)
        {
            
            return Controller[(int)Which].HasRightStickBeenClicked();
        }

        public bool HasLeftStickButtonPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].HasLeftStickButtonBeenPressed();
        }

        public bool BPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].HasBBeenPressed();
        }

        public bool XPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].HasXBeenPressed();
        }

        public bool YPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].HasYBeenPressed();

        }

        public bool LeftBumperPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].HasLeftBumperBeenPressed();
        }

        public bool BackPressed(PlayerIndex Which)
        {

            return Controller[(int)Which].HasBackBeenPressed();
        }

        public bool RightBumperPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].HasRightBumperBeenPressed();
        }

        public bool DPadUpPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].HasDPadUpBeenPressed();
        }

        public bool DPadRightPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].HasDPadRightBeenPressed();
        }

        public bool DPadDownPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].HasDPadDownBeenPressed();
        }

        public bool DPadLeftPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].HasDPadLeftBeenPressed();
        }

        public bool LeftTriggerPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].HasLeftTriggerBeenPressed();
        }

        public bool JustConnected(PlayerIndex Which)
        {
            return Controller[(int)Which].JustConnected;
        }

        public bool RightTriggerPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].HasRightTriggerBeenPressed();
        }

        /// <summary>
        /// Analog readers return the controller's values as they are; no threshold is applied in
        /// this class.
        /// </summary>
        public float GetLeftTriggerPosition(PlayerIndex Which)
        {
            return Controller[(int)Which].GetLeftTriggerPosition();
        }

        public float GetRightTriggerPosition(PlayerIndex Which)
        {
            return Controller[(int)Which].GetRightTriggerPosition();
        }

        public float GetLeftStickXPosition(PlayerIndex Which)
        {
            return Controller[(int)Which].GetLeftStickXPosition();
        }

        public float GetLeftStickYPosition(PlayerIndex Which)
        {
            return Controller[(int)Which].GetLeftStickYPosition();
        }

        public float GetRightStickXPosition(PlayerIndex Which)
        {
            return Controller[(int)Which].GetRightStickXPosition();
        }

        public float GetRightStickYPosition(PlayerIndex Which)
        {
            return Controller[(int)Which].GetRightStickYPosition();
        }

        public bool IsDPadRightPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].IsDPadRightPressed();
        }

        public bool IsDPadLeftPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].IsDPadLeftPressed();
        }

        public bool IsDPadUpPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].IsDPadUpPressed();
        }

        public bool IsDPadDownPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].IsDPadDownPressed();
        }

        public bool IsLeftBumperPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].IsLeftBumperPressed();
        }

        public bool IsRightBumperPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].IsRightBumperPressed();
        }

        public bool IsAPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].IsAPressed();
        }

        public bool IsStartPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].IsStartPressed();
        }

        public bool IsBPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].IsBPressed();
        }

        public bool IsXPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].IsXPressed();
        }

        public bool IsYPressed(PlayerIndex Which)
        {
            return Controller[(int)Which].IsYPressed();
        }

        /// <summary>
        /// Returns true in the frame a key is released: up in the current snapshot and down in the
        /// previous one. A key held through both snapshots, or pressed only now, gives false.
        /// </summary>
        public bool HasKeyboardKeyBeenPressed(Keys Key)
        {
            if (CurrentKeyboardState.IsKeyUp(Key) && LastKeyboardState.IsKeyDown(Key))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when either Control key was released between the last two Updates.
        /// </summary>
        public bool Keyboard_Control_Pressed()
        {
            return (HasKeyboardKeyBeenPressed(Keys.LeftControl) || HasKeyboardKeyBeenPressed(Keys.RightControl));
        }
    }
}
