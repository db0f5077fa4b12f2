namespace UILibrary
{
    /// <summary>
    /// Help screen that pages through Instructions\Page1 to Page4 with left and right, wrapping at
    /// both ends, and fades out on A, B, Start or Back.
    /// </summary>
    public class UIInstructions : UIWindow
    {
        #region Local Data

        UIPictureWindow Background = null;

        /// <summary>
        /// Counts from 1, because the page number is added to the picture name as "Page" +
        /// CurrentPage.
        /// </summary>
        int CurrentPage = 1;

        #endregion

        #region Setup/Shutdown

        public UIInstructions()
        {
            // Setup Background Texture & alpha
            Background = new UIPictureWindow();
            Background.SetUp(119, 61, "Instructions\\Page1");
            Background.SetWindowAlpha(0.0f);

            // Start the fade-in
            DimBefore = true;
            FadingIn = true;

            // Wipe any saved controller input from the previous submenu
            UISystem.InputSystem.ResetControllers();
        }
        #endregion

        #region Update and Draw

        public override bool Update(float TimePassed)
        {
            #region Fade In / Fade Out

            // If this window is fading in or out, update the alpha
            if (FadingIn)
            {
                // Update time
                FadeTimer += (TimePassed * UISystem.FADE_SPEED);
                if (FadeTimer >= 1.0f)
                {
                    FadeTimer = 1.0f;
                    FadingIn = false;
                }

                // Set window opacity
                Background.SetWindowAlpha(FadeTimer);
            }

            // If this window is fading out, update the alpha
            if (FadingOut)
            {
                // Reverse the timer
                FadeTimer -= (TimePassed * UISystem.FADE_SPEED);
                if (FadeTimer <= 0.0f)
                {
                    FadeTimer = 0.0f;
                    FadingOut = false;

                    // Remove window
                    UISystem.Windows.RemoveAt(0);
                    
                }

                // Set window opacity
                Background.SetWindowAlpha(FadeTimer);
            }

            #endregion

            #region Handle Back To Previous Screen

            // If A, B, Start or Back is pressed we should go back to the previous screen
            if ((UISystem.InputSystem.APressed(UISystem.ActiveController)) || (UISystem.InputSystem.BPressed(UISystem.ActiveController)) ||
                (UISystem.InputSystem.StartPressed(UISystem.ActiveController)) || (UISystem.InputSystem.BackPressed(UISystem.ActiveController)))
            {
                // Play a sound
                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);

                // Get the fader working
                FadeTimer = 1.0f;
                FadingOut = true;
                
            }

            #endregion

            #region Track Thumbstick Timing

            // Update thumbstick timer
            if (ThumbstickTimer > 0.0f)
            {
                ThumbstickTimer -= TimePassed;
                if (ThumbstickTimer < 0.0f)
                    ThumbstickTimer = 0.0f;
            }

            #endregion

            #region Handle Scrolling

            // If Right is pressed the thumbstick is pushed all the way right, start processing
            if (UISystem.InputSystem.DPadRightPressed(UISystem.ActiveController) || ((ThumbstickTimer == 0.0f) &&
                (UISystem.InputSystem.GetLeftStickXPosition(UISystem.ActiveController) > UISystem.ANALOG_DEADZONE)))
            {
                // Only pages 1 to 4 exist. Raising this limit needs a matching Instructions\PageN
                // picture.
                if (CurrentPage < 4)
                {
                    // Advance the page and set a lockout time
                    CurrentPage++;
                    
                    // Play a sound
                    UISystem.SoundSystem.PlaySound((int)Sounds.Blip);

                    // Add a delay after every thumbstick toggle
                    ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                }
                else
                {
                    // Wrap around to page 1
                    CurrentPage = 1;

                    // Play a sound
                    UISystem.SoundSystem.PlaySound((int)Sounds.Blip);

                    // Add a delay after every thumbstick toggle
                    ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                }

                // Change the background page
                Background.SetPicture("Instructions\\Page" + CurrentPage.ToString());

            }

            // If Left is pressed or the thumbstick is pushed left, start processing
            if (UISystem.InputSystem.DPadLeftPressed(UISystem.ActiveController) || ((ThumbstickTimer == 0.0f) &&
                (UISystem.InputSystem.GetLeftStickXPosition(UISystem.ActiveController) < -UISystem.ANALOG_DEADZONE)))
            {
                if (CurrentPage > 1)
                {
                    // Go back a page and set a lockout time
                    CurrentPage--;

                    // Play a sound
                    UISystem.SoundSystem.PlaySound((int)Sounds.Blip);

                    // Add a delay after every thumbstick toggle
                    ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                }
                else
                {
                    // Wrap around to the last page
                    CurrentPage = 4;

                    // Play a sound
                    UISystem.SoundSystem.PlaySound((int)Sounds.Blip);

                    // Add a delay after every thumbstick toggle
                    ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                }

                // Change the background page
                Background.SetPicture("Instructions\\Page" + CurrentPage.ToString());
            }
            #endregion
            
            #region Update Timers

            // Update base class
            base.Update(TimePassed);

            #endregion

            return true;
        }

        public override void Draw(float TimePassed)
        {
            UISystem.DrawBatch.Begin(Microsoft.Xna.Framework.Graphics.SpriteBlendMode.AlphaBlend, Microsoft.Xna.Framework.Graphics.SpriteSortMode.Deferred, Microsoft.Xna.Framework.Graphics.SaveStateMode.SaveState);
            Background.Draw(UISystem.DrawBatch);
            UISystem.DrawBatch.End();
        }
        #endregion
    }
}
