using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Threading;

namespace UILibrary
{
    // -------------- Controller Interface Class ---------------

    internal class UIController
    {
        // --------- Internal Data ----------

        private GamePadState State;							// Holds the state of the game pad
        /// <summary>
        /// Copied from State at the start of each Update, so edge checks compare this frame against
        /// the one before.
        /// </summary>
        private GamePadState LastState;						// Holds the state of the game pad from last frame
        public PlayerIndex Number;							// Holds the player number

        /// <summary>
        /// Connected and Disconnected are only changed by UpdateConnection, so they lag
        /// GamePad.GetState until the next Update.
        /// </summary>
        private bool Connected = false;						// Flag that is true when the controller is connected
        private bool Disconnected = false;					// Flag that is true when disconnected

        /// <summary>
        /// Trigger presses fire once per pull: the flag is cleared when a press is reported and set
        /// again only once the trigger reads exactly 0.
        /// </summary>
        private bool LeftTriggerReleased = true;			// Holds whether the left trigger is released enough for a button press
        private bool RightTriggerReleased = true;			// Holds whether the right trigger is released enough for a button press
        /// <summary>
        /// Counted down by TimePassed in Update and clamped at 0; code outside this class sets it,
        /// since it is internal.
        /// </summary>
        internal double LeftStickBlockTimer = 0.0;			// Holds the timer used to block extra left stick X inputs.

        private bool AutoVibrate = false;					// Flag that is true when the controller is automatically vibrating
        private bool AutoVibrateSide = false;				// Flag used to track left/right vibration
        /// <summary>
        /// Counts side switches; the rumble stops when this reaches 5, giving four 0.25 second
        /// pulses.
        /// </summary>
        private int AutoVibrateStep = 0;					// How many steps in vibration has been auto'd
        private double AutoVibrateTimer = 0.0;				// Timer for the controller AUTO vibration

        /// <summary>
        /// True only during the Update in which the pad goes from not connected to connected.
        /// </summary>
        internal bool JustConnected = false;

        // ------------ Constructor ------------

        public UIController(PlayerIndex WhichController)		// Constructs the controller class
        {
            Number = WhichController;
            Reset();
            // Both states are read from the pad here, so the first Update after construction sees
            // no edges for buttons already held.
            LastState = GamePad.GetState(WhichController);
            State = GamePad.GetState(WhichController);
            // Cleared again because UpdateConnection has not run yet and Reset already cleared it.
            JustConnected = false;
        }

        // --------- Reset --------

        public void Reset()									// Resets the controller class.
        {
            Connected = false;
            Disconnected = false;
            LeftTriggerReleased = true;
            RightTriggerReleased = true;
            LeftStickBlockTimer = 0.0;
            JustConnected = false;
            // An empty state reads every button as released, so a button held after Reset is not
            // reported as a release on the next Update.
            LastState = new GamePadState();
        }

        // --------- Reset Buttons ---------

        public void ResetButtons()							// Resets the buttons
        {
            // Set to false so a trigger still held now cannot count as a new press; it has to read
            // 0 in an Update first.
            LeftTriggerReleased = false;
            RightTriggerReleased = false;
            // Both states are read fresh so the next Update compares against what is held now,
            // which stops held buttons from giving a press or release.
            LastState = GamePad.GetState(Number);
            State = GamePad.GetState(Number);
        }

        // ---------- Update ---------

        public void Update(float TimePassed)
        {
            // Must come before the new read; swapping these lines would make LastState equal State
            // and no edge would ever be seen.
            LastState = State;
            State = GamePad.GetState(Number);
            // Runs after the new read so JustConnected and Disconnected match this frame's state.
            UpdateConnection();

            // Check for trigger pulls

            if (State.Triggers.Left == 0)
                LeftTriggerReleased = true;

            // The re-arm check comes before any Has...TriggerBeenPressed call this frame, so a
            // trigger released and pulled between two frames still reports a press.
            if (State.Triggers.Right == 0)
                RightTriggerReleased = true;

            // Update the left stick X block timer

            if (LeftStickBlockTimer > 0)
            {
                LeftStickBlockTimer -= TimePassed;

                // Clamped so callers can test for exactly 0 instead of a small negative remainder.
                if (LeftStickBlockTimer < 0)
                    LeftStickBlockTimer = 0;
            }

            // Update the autovibrate

            if (AutoVibrate == true)
            {
                AutoVibrateTimer -= TimePassed;

                // The timer starts at 0, so the first pulse begins on the first Update after
                // VibrateController is called.
                if (AutoVibrateTimer <= 0.0)
                {
                    AutoVibrateTimer = 0.25;
                    // The side flips before the step is counted. From a false start the first
                    // pulse is the left motor, then right, left, right.
                    AutoVibrateSide = !AutoVibrateSide;
                    AutoVibrateStep++;

                    // Steps 1 to 4 drive one motor at full power. Step 5 stops it, so the full
                    // rumble lasts about one second.
                    if (AutoVibrateStep < 5)
                    {
                        if (AutoVibrateSide == true)
                        {
                            GamePad.SetVibration(Number, 1.0f, 0.0f);
                        }
                        else
                        {
                            GamePad.SetVibration(Number, 0.0f, 1.0f);
                        }
                    }
                    else
                    {
                        AutoVibrate = false;
                        GamePad.SetVibration(Number, 0.0f, 0.0f);
                    }
                }
            }
        }

        // --------- Vibrate Controller ---------
        // Causes an AUTOVIBRATE on the controller.

        public void VibrateController()
        {
            // The motors are stopped right away so any earlier rumble does not carry on until the
            // first timed pulse.
            GamePad.SetVibration(Number, 0.0f, 0.0f);
            AutoVibrate = true;
            AutoVibrateSide = false;
            AutoVibrateStep = 0;
            // Calling this while a rumble is running starts the sequence over instead of stacking
            // a second one.
            AutoVibrateTimer = 0.0;
        }

        // ------------- Update Connection ---------

        private void UpdateConnection()
        {
            // Cleared every frame so it stays true for one Update only.
            JustConnected = false;		// Default it's false.

            // Check to see if the controller has just connected

            if (Connected == false)			// If the controller wasn't connected, and now is.....
            { 
                if (State.IsConnected == true)
                {
                    JustConnected = true;

                }
            }

            // Set the connected and disconnected flags

            if (State.IsConnected == true)
            {
                Connected = true;
                Disconnected = false;
            }
            else
            {
                // Disconnected is set only on a change from connected to not connected. A pad that
                // has never been connected does not count as disconnected.
                if (Connected == true)
                    Disconnected = true;

                Connected = false;
            }
        }

        // -------------- Is Controller Connected -------

        public bool IsControllerConnected()			// Returns true when the controller is connected
        {
            return Connected;
        }

        // ---------- Is Controller Disconnected ------

        public bool IsControllerDisconnected()		// Returns true when the controller has been disconnected
        {
            return Disconnected;
        }

        // ------------ Has Left Stick Button Been Pressed -----------

        public bool HasLeftStickButtonBeenPressed()
        {
            // Button "pressed" methods here fire when the button is let go: now released and
            // pressed last frame.
            if ((State.Buttons.LeftStick == ButtonState.Released) && (LastState.Buttons.LeftStick == ButtonState.Pressed))
            {
                return true;
            }

            return false;
        }

        // ---------- Has Start Been pressed -----------

        public bool HasStartBeenPressed()
        {
            if ((State.Buttons.Start == ButtonState.Released) && (LastState.Buttons.Start == ButtonState.Pressed))
            {
                return true;
            }

            return false;
        }

        // ------------- Has A Been Pressed ------------

        public bool HasABeenPressed()
        {
            if ((State.Buttons.A == ButtonState.Released) && (LastState.Buttons.A == ButtonState.Pressed))
            {
                return true;
            }

            return false;
        }

        // ------------ Has Right Stick Been Clicked --------

        public bool HasRightStickBeenClicked()
        {
            if ((State.Buttons.RightStick == ButtonState.Released) && (LastState.Buttons.RightStick == ButtonState.Pressed))
            {
                return true;
            }

            return false;
        }

        // ------------- Has B Been Pressed ------------

        public bool HasBBeenPressed()
        {
            if ((State.Buttons.B == ButtonState.Released) && (LastState.Buttons.B == ButtonState.Pressed))
            {
                return true;
            }

            return false;
        }

        // ------------- Has X Been Pressed --------

        public bool HasXBeenPressed()
        {
            if ((State.Buttons.X == ButtonState.Released) && (LastState.Buttons.X == ButtonState.Pressed))
            {
                return true;
            }

            return false;
        }

        // ------------ Has Y Been Pressed --------

        public bool HasYBeenPressed()
        {
            if ((State.Buttons.Y == ButtonState.Released) && (LastState.Buttons.Y == ButtonState.Pressed))
            {
                return true;
            }

            return false;
        }

        // ----------------- Has Back Been Pressed ---------

        public bool HasBackBeenPressed()
        {
            if ((State.Buttons.Back == ButtonState.Released) && (LastState.Buttons.Back == ButtonState.Pressed))
            {
                return true;
            }

            return false;
        }

        // ------------- Has Right Bumper Been Pressed -----------

        public bool HasRightBumperBeenPressed()
        {
            if ((State.Buttons.RightShoulder == ButtonState.Released) && (LastState.Buttons.RightShoulder == ButtonState.Pressed))
            {
                return true;
            }

            return false;
        }

        // ---------- Has Left Bumper Been Pressed ---------

        public bool HasLeftBumperBeenPressed()
        {
            if ((State.Buttons.LeftShoulder == ButtonState.Released) && (LastState.Buttons.LeftShoulder == ButtonState.Pressed))
            {
                return true;
            }

            return false;
        }

        // -------------- Is Left Bumper Pressed --------

        public bool IsLeftBumperPressed()
        {
            return (State.Buttons.LeftShoulder == ButtonState.Pressed);
        }

        // -------------- Is Right Bumper Pressed ---------

        public bool IsRightBumperPressed()
        {
            return (State.Buttons.RightShoulder == ButtonState.Pressed);
        }

        // ---------- Has DPad UP Been Pressed --------

        public bool HasDPadUpBeenPressed()
        {
            // D-pad "pressed" methods fire when the button goes down, unlike the face and shoulder
            // buttons, which fire when let go.
            if ((State.DPad.Up == ButtonState.Pressed) && (LastState.DPad.Up == ButtonState.Released))
            {
                return true;
            }

            return false;
        }

        // --------- Has DPad Down Been Pressed ---------

        public bool HasDPadDownBeenPressed()
        {
            if ((State.DPad.Down == ButtonState.Pressed) && (LastState.DPad.Down == ButtonState.Released))
            {
                return true;
            }

            return false;
        }

        // -------------- Has DPad Left Been Pressed --------

        public bool HasDPadLeftBeenPressed()
        {
            if ((State.DPad.Left == ButtonState.Pressed) && (LastState.DPad.Left == ButtonState.Released))
            {
                return true;
            }

            return false;
        }

        // ------------ Has DPad Right Been Pressed -------

        public bool HasDPadRightBeenPressed()
        {
            if ((State.DPad.Right == ButtonState.Pressed) && (LastState.DPad.Right == ButtonState.Released))
            {
                return true;
            }

            return false;
        }

        // ----------- Is DPad Left Pressed --------

        public bool IsDPadLeftPressed()
        {
            return (State.DPad.Left == ButtonState.Pressed);
        }

        // ------------ Is DPad Right Pressed --------

        public bool IsDPadRightPressed()
        {
            return (State.DPad.Right == ButtonState.Pressed);
        }

        // ----------- Is DPad up pressed ------------

        public bool IsDPadUpPressed()
        {
            return (State.DPad.Up == ButtonState.Pressed);
        }

        // ------------ Is DPad Down Pressed ------------

        public bool IsDPadDownPressed()
        {
            return (State.DPad.Down == ButtonState.Pressed);
        }

        // --------- Is A Pressed -----------

        public bool IsAPressed()
        {
            return (State.Buttons.A == ButtonState.Pressed);
        }

        // --------- Is Start Pressed ---------

        public bool IsStartPressed()
        {
            return (State.Buttons.Start == ButtonState.Pressed);
        }
        
        // ------------ Is B Pressed -----------

        public bool IsBPressed()
        {
            return (State.Buttons.B == ButtonState.Pressed);
        }

        // ---------- Is X Pressed ---------

        public bool IsXPressed()
        {
            return (State.Buttons.X == ButtonState.Pressed);
        }

        // ----------- Is Y Pressed ---------

        public bool IsYPressed()
        {
            return (State.Buttons.Y == ButtonState.Pressed);
        }

        // ------------ Has Left Trigger Been Pressed -------

        public bool HasLeftTriggerBeenPressed()
        {
            // Any value above 0 counts as a pull, so even a very light touch is reported. Calling
            // this clears the flag, so a second call in the same frame returns false.
            if ((State.Triggers.Left > 0) && (LeftTriggerReleased == true))
            {
                LeftTriggerReleased = false;
                return true;
            }

            return false;
        }

        // ----------- Has Right Trigger Been Pressed -----

        public bool HasRightTriggerBeenPressed()
        {
            if ((State.Triggers.Right > 0) && (RightTriggerReleased == true))
            {
                RightTriggerReleased = false;
                return true;
            }

            return false;
        }

        // ----------- Get Right Trigger Position Amount ----

        public float GetRightTriggerPosition()
        {
            return State.Triggers.Right;
        }

        // ---------- Get Left Trigger Position Amount ------

        public float GetLeftTriggerPosition()
        {
            return State.Triggers.Left;
        }

        // -------------- Get Left Stick Position ---------

        public float GetLeftStickXPosition()
        {
            return State.ThumbSticks.Left.X;
        }

        public float GetLeftStickYPosition()
        {
            return State.ThumbSticks.Left.Y;
        }

        // ---------- Get Right Stick Position ----------

        public float GetRightStickXPosition()
        {
            return State.ThumbSticks.Right.X;
        }

        public float GetRightStickYPosition()
        {
            return State.ThumbSticks.Right.Y;
        }
    }
}
