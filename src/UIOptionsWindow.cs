using Microsoft.Xna.Framework;

namespace UILibrary
{
    /// <summary>
    /// Options screen driven by one controller. It edits the global game data (music, sound) and
    /// the current player's data (sensitivity, brightness, vibration, stick swaps), reports each
    /// change through the callback, and saves both when the player backs out.
    /// </summary>
    public class UIOptionsWindow : UIWindow
    {
        #region Local Data

        /// <summary>
        /// The declaration order is the cursor order: down steps from Music to SwapY and wraps, so
        /// reordering these values changes the navigation. MAX is only a count and is never
        /// selected.
        /// </summary>
        private enum Selections { Music, Sound, Brightness, Sensitivity, Vibrate, SwapSticks, SwapY, MAX };

        private UIPictureWindow Background = null;
        /// <summary>
        /// Only indexes 0 to 4 are created and used: music, sound, vibrate, swap sticks and swap Y,
        /// in that order.
        /// </summary>
        private UIPictureWindow[] Checkmarks = new UIPictureWindow[9];
        private UIPictureWindow Marker = null;
        private UIPictureWindow ToggleText = null;
        /// <summary>
        /// Index 2 is sensitivity and index 3 is brightness, which is the reverse of their order in
        /// the enum.
        /// </summary>
        private UIHorizontalSlider[] Sliders = new UIHorizontalSlider[4];

        private UIMessages ExitMessage = UIMessages.None;
        private PlayerIndex Controller = PlayerIndex.One;
        /// <summary>
        /// While this is above zero, up/down navigation is ignored so that a slider being held does
        /// not also move the cursor. Slider steps set it and Update counts it down.
        /// </summary>
        private float UpDownLockout = 0.0f;

        private Selections Selection = Selections.Music;

        #endregion

        #region Setup/Shutdown

        /// <summary>
        /// The controller index given here is used for the confirm, back and toggle buttons, while
        /// navigation and sliders read UISystem.ActiveController.
        /// </summary>
        public UIOptionsWindow(UIMessageHandler Handler, PlayerIndex ControllerIndex)
        {
            Controller = ControllerIndex;

            Callback = Handler;

            // Background
            Background = new UIPictureWindow();
            // The window starts fully transparent, and Update raises the alpha during the fade-in.
            Background.SetUp(119, 108, "Options\\Background");
            Background.SetWindowAlpha(0.0f);

            // Music Checkmark
            Checkmarks[0] = new UIPictureWindow();
            Checkmarks[0].SetUp(275, 95, "Options\\Checkmark");
            Background.AddChild(Checkmarks[0]);

            // Sound Checkmark
            Checkmarks[1] = new UIPictureWindow();
            Checkmarks[1].SetUp(275, 135, "Options\\Checkmark");
            Background.AddChild(Checkmarks[1]);

            // Vibrate Checkmark
            Checkmarks[2] = new UIPictureWindow();
            Checkmarks[2].SetUp(147, 338, "Options\\Checkmark");
            Background.AddChild(Checkmarks[2]);

            // SwapSticks Checkmark
            Checkmarks[3] = new UIPictureWindow();
            Checkmarks[3].SetUp(147, 381, "Options\\Checkmark");
            Background.AddChild(Checkmarks[3]);

            // SwapY Checkmark
            Checkmarks[4] = new UIPictureWindow();
            Checkmarks[4].SetUp(147, 425, "Options\\Checkmark");
            Background.AddChild(Checkmarks[4]);

            // Marker
            Marker = new UIPictureWindow();
            Marker.SetUp(71, 155, "Options\\Marker");
            Background.AddChild(Marker);

            // Toggle Button Text
            ToggleText = new UIPictureWindow();
            ToggleText.SetUp(519, 438, "Options\\ToggleText");
            Background.AddChild(ToggleText);

            // Music Slider
            Sliders[0] = new UIHorizontalSlider(315, 108);
            Background.AddChild(Sliders[0]);

            // Sound Slider
            Sliders[1] = new UIHorizontalSlider(315, 148);
            Background.AddChild(Sliders[1]);

            // Sensitivity Slider
            Sliders[2] = new UIHorizontalSlider(315, 304);
            Background.AddChild(Sliders[2]);

            // Brightness Slider
            Sliders[3] = new UIHorizontalSlider(315, 227);
            Background.AddChild(Sliders[3]);

            // Start the fade-in
            DimBefore = false;
            FadingIn = true;

            // Wipe any saved controller input from the previous submenu
            UISystem.InputSystem.ResetControllers();

            // Send start message
            Callback(GUID, UIMessages.OptionsScreenStarted, 0, 0);

            // Notify upstream processing about the initial settings
            if (UISystem.CurrentPlayerData.VibrateOn)
            {
                Callback(GUID, UIMessages.OptionsScreenVibrateOn, 0, 0);
            }
            else
            {
                Callback(GUID, UIMessages.OptionsScreenVibrateOff, 0, 0);
            }

            if (UISystem.CurrentPlayerData.SwapSticks)
                Callback(GUID, UIMessages.OptionsScreenSwapSticksOn, 0, 0);
            else
                Callback(GUID, UIMessages.OptionsScreenSwapSticksOff, 0, 0);

            if (UISystem.CurrentPlayerData.SwapY)
                Callback(GUID, UIMessages.OptionsScreenSwapRightYAxisOn, 0, 0);
            else
                Callback(GUID, UIMessages.OptionsScreenSwapRightYAxisOff, 0, 0);

            // Sensitivity is sent as the nearest whole number of tenths, because the message only
            // carries ints. For example 1.2 is sent as 12, as is a float that lands just under 1.2.
            Callback(GUID, UIMessages.OptionsScreenSensitivityChanged, (int)System.Math.Round(UISystem.CurrentPlayerData.Sensitivity * 10.0f), 0);
            
                       
            Selection = Selections.Music;
        }
        #endregion

        #region Update and Draw

        /// <summary>
        /// Rebuilds the whole display from the settings data each time, so no checkmark or slider
        /// state is kept on its own in this window.
        /// </summary>
        private void UpdateControls()
        {
            // Get rid of the checkmarks
            Checkmarks[0].SetVisible(false);
            Checkmarks[1].SetVisible(false);
            Checkmarks[2].SetVisible(false);
            Checkmarks[3].SetVisible(false);
            Checkmarks[4].SetVisible(false);

            // See if we need to turn any checkmarks back on
            if (UISystem.CurrentGlobalGameData.MusicOn)
                Checkmarks[0].SetVisible(true);

            if (UISystem.CurrentGlobalGameData.SoundOn)
                Checkmarks[1].SetVisible(true);

            if (UISystem.CurrentPlayerData.VibrateOn)
                Checkmarks[2].SetVisible(true);

            if (UISystem.CurrentPlayerData.SwapSticks)
                Checkmarks[3].SetVisible(true);

            if (UISystem.CurrentPlayerData.SwapY)
                Checkmarks[4].SetVisible(true);
            
            // Toggle text button should be on by default
            ToggleText.SetVisible(true);

            // Adjust the marker position
            if (Selection == Selections.Music)
                Marker.SetPosition(71, 112);

            if (Selection == Selections.Sound)
                Marker.SetPosition(71, 152);

            if (Selection == Selections.Sensitivity)
            {
                Marker.SetPosition(71, 308);
                ToggleText.SetVisible(false);
            }

            if (Selection == Selections.Brightness)
            {
                Marker.SetPosition(71, 231);
                ToggleText.SetVisible(false);
            }

            if (Selection == Selections.Vibrate)
                Marker.SetPosition(71, 350);

            if (Selection == Selections.SwapSticks)
                Marker.SetPosition(71, 393);

            if (Selection == Selections.SwapY)
                Marker.SetPosition(71, 437);

            // Update Slider bars
            Sliders[0].SetAmount(UISystem.CurrentGlobalGameData.MusicVolume / 3.0f);
            Sliders[1].SetAmount(UISystem.CurrentGlobalGameData.SoundEffectVolume / 3.0f);
            Sliders[2].SetAmount(UISystem.CurrentPlayerData.Sensitivity - 0.5f);
            Sliders[3].SetAmount(UISystem.CurrentPlayerData.Brightness - 0.5f);
        }

        /// <summary>
        /// Runs the fade-in and fade-out, sign-in changes, navigation, slider changes, toggles and
        /// exit for one frame. It returns false only when the window has been removed because the
        /// sign-in changed.
        /// </summary>
        public override bool Update(float TimePassed)
        {
            #region Setup Values

            UpdateControls();

            #endregion

            #region Respond To Signing In

            // A sign-in change drops this window at once, with no fade, no save and no exit
            // message.
            if (UISystem.SignInChanged)
            {
                // Reset flag
                UISystem.SignInChanged = false;

                // Jump back to the title screen
                UISystem.Windows.RemoveAt(0);
                return false;
            }

            #endregion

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

                    // Remove window and send message
                    UISystem.Windows.RemoveAt(0);
                    UISystem.SavePlayerData();
                    Callback(GUID, ExitMessage, 0, 0);

                }

                // Set window opacity
                Background.SetWindowAlpha(FadeTimer);

                // No more processing
                return true;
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

            // Update Sensitivity Up/Down Timer
            if (UpDownLockout > 0.0f)
            {
                UpDownLockout -= TimePassed;
                if (UpDownLockout < 0.0f)
                    UpDownLockout = 0.0f;
            }

            #endregion

            #region Handle Menu Navigation

            // See if we are currently locked out of Sensitivity/Brightness changes
            if (UpDownLockout == 0.0f)
            {
                #region Navigate Down

                // Handle manual input, or thumbstick input with 250 ms of lockout time to prevent a racing cursor
                if (UISystem.InputSystem.DPadDownPressed(UISystem.ActiveController) ||
                   ((ThumbstickTimer == 0.0f) && (UISystem.InputSystem.GetLeftStickYPosition(UISystem.ActiveController) < -UISystem.ANALOG_DEADZONE)))
                {
                    // Check bounds for scrolling and wrapping
                    if (Selection < Selections.MAX - 1)
                    {
                        Selection = Selection + 1;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                        ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                    }
                    else
                    {
                        Selection = Selections.Music;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                        ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                    }

                    // Update controls
                    UpdateControls();
                }

                #endregion

                #region Navigate Up

                // Handle manual input, or thumbstick input with 250 ms of lockout time to prevent a racing cursor
                if (UISystem.InputSystem.DPadUpPressed(UISystem.ActiveController) ||
                    ((ThumbstickTimer == 0.0f) && (UISystem.InputSystem.GetLeftStickYPosition(UISystem.ActiveController) > UISystem.ANALOG_DEADZONE)))
                {
                    // Check bounds for scrolling and wrapping
                    if (Selection > 0)
                    {
                        Selection = Selection - 1;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                        ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                    }
                    else
                    {
                        Selection = Selections.SwapY;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                        ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                    }

                    // Update controls
                    UpdateControls();
                }

                #endregion
            }

            #endregion

            #region Handle Sliders

            // If Right is pressed the thumbstick is pushed all the way right, start processing
            if (UISystem.InputSystem.DPadRightPressed(UISystem.ActiveController) || 
                ((ThumbstickTimer == 0.0f) && (UISystem.InputSystem.GetLeftStickXPosition(UISystem.ActiveController) > UISystem.ANALOG_DEADZONE)))
            {
                // If the music slider is selected then increase it
                if (Selection == Selections.Music)
                {
                    // Each step adds 0.1 and the result is clamped at 3. Because float steps of
                    // 0.1 drift, the clamp is what makes the value land exactly on the limit.
                    if (UISystem.CurrentGlobalGameData.MusicVolume < 3.0f)
                    {
                        // Add to the ladder
                        UpDownLockout = 0.15f;
                        // A short stick delay of 0.05 s lets a held stick sweep the volume fairly
                        // quickly: about 30 steps from 0 to 3.
                        ThumbstickTimer = 0.05f;

                        UISystem.CurrentGlobalGameData.MusicVolume += 0.1f;
                        if (UISystem.CurrentGlobalGameData.MusicVolume > 3.0f)
                            UISystem.CurrentGlobalGameData.MusicVolume = 3.0f;

                        // Update the slider
                        Sliders[0].SetAmount(UISystem.CurrentGlobalGameData.MusicVolume / 3.0f);

                        // Let the screen know that the options changed
                        Callback(GUID, UIMessages.OptionsScreenMusicVolumeChanged, (int)System.Math.Round(UISystem.CurrentGlobalGameData.MusicVolume * 10.0f), 0);
                        Callback(GUID, UIMessages.PlayerSavedDataChanged, 0, 0);

                        // Update Sound Systems volume controls
                        UISystem.SoundSystem.SetVolume("Music", UISystem.CurrentGlobalGameData.MusicVolume);
                    }
                }

                // If the sound slider is selected then increase it
                if (Selection == Selections.Sound)
                {
                    if (UISystem.CurrentGlobalGameData.SoundEffectVolume < 3.0f)
                    {
                        // Add to the ladder
                        UpDownLockout = 0.15f;
                        ThumbstickTimer = 0.05f;

                        // The blip plays before the volume changes, so it is heard at the old
                        // effect volume.
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                        UISystem.CurrentGlobalGameData.SoundEffectVolume += 0.1f;
                        if (UISystem.CurrentGlobalGameData.SoundEffectVolume > 3.0f)
                            UISystem.CurrentGlobalGameData.SoundEffectVolume = 3.0f;

                        // Update the slider
                        Sliders[1].SetAmount(UISystem.CurrentGlobalGameData.SoundEffectVolume / 3.0f);

                        // Let the screen know that the options changed
                        Callback(GUID, UIMessages.OptionsScreenSoundVolumeChanged, (int)System.Math.Round(UISystem.CurrentGlobalGameData.SoundEffectVolume * 10.0f), 0);
                        Callback(GUID, UIMessages.PlayerSavedDataChanged, 0, 0);

                        // Update Sound Systems volume controls
                        UISystem.SoundSystem.SetVolume("Default", UISystem.CurrentGlobalGameData.SoundEffectVolume);
                    }
                }

                // If the sensitivity slider is selected then increase it
                if (Selection == Selections.Sensitivity)
                {
                    // Sensitivity and brightness use slower delays of 0.25 and 0.15 and the range
                    // 0.5 to 1.5, which is about 10 steps end to end.
                    if (UISystem.CurrentPlayerData.Sensitivity < 1.5f)
                    {
                        // Add to the ladder
                        UpDownLockout = 0.25f;
                        ThumbstickTimer = 0.15f;

                        UISystem.CurrentPlayerData.Sensitivity += 0.1f;
                        if (UISystem.CurrentPlayerData.Sensitivity > 1.5f)
                            UISystem.CurrentPlayerData.Sensitivity = 1.5f;

                        // Update the slider
                        Sliders[2].SetAmount(UISystem.CurrentPlayerData.Sensitivity - 0.5f);

                        // Let the screen know that the options changed
                        Callback(GUID, UIMessages.OptionsScreenSensitivityChanged, (int)System.Math.Round(UISystem.CurrentPlayerData.Sensitivity * 10.0f), 0);
                        Callback(GUID, UIMessages.PlayerSavedDataChanged, 0, 0);
                    }
                }

                // If the brightness slider is selected then increase it
                if (Selection == Selections.Brightness)
                {
                    if (UISystem.CurrentPlayerData.Brightness < 1.5f)
                    {
                        // Add to the ladder
                        UpDownLockout = 0.25f;
                        ThumbstickTimer = 0.15f;

                        UISystem.CurrentPlayerData.Brightness += 0.1f;
                        if (UISystem.CurrentPlayerData.Brightness > 1.5f)
                            UISystem.CurrentPlayerData.Brightness = 1.5f;

                        // Update the slider
                        Sliders[3].SetAmount(UISystem.CurrentPlayerData.Brightness - 0.5f);

                        // Let the screen know that the options changed
                        Callback(GUID, UIMessages.OptionsScreenBrightnessChanged, (int)System.Math.Round(UISystem.CurrentPlayerData.Brightness * 10.0f), 0);
                        Callback(GUID, UIMessages.PlayerSavedDataChanged, 0, 0);
                    }
                }
            }

            // If Left is pressed, process it
            if (UISystem.InputSystem.DPadLeftPressed(UISystem.ActiveController) || 
                ((ThumbstickTimer == 0.0f) && (UISystem.InputSystem.GetLeftStickXPosition(UISystem.ActiveController) < -UISystem.ANALOG_DEADZONE)))
            {
                // If the music slider is selected then decrease it
                if (Selection == Selections.Music)
                {
                    if (UISystem.CurrentGlobalGameData.MusicVolume > 0.0f)
                    {
                        // Add to the ladder
                        UpDownLockout = 0.15f;
                        ThumbstickTimer = 0.05f;

                        UISystem.CurrentGlobalGameData.MusicVolume -= 0.1f;
                        if (UISystem.CurrentGlobalGameData.MusicVolume < 0.0f)
                            UISystem.CurrentGlobalGameData.MusicVolume = 0.0f;

                        // A volume clamped to exactly 0 sets an empty slider directly, without the
                        // division.
                        if (UISystem.CurrentGlobalGameData.MusicVolume == 0.0f)
                            Sliders[0].SetAmount(0.0f);
                        else
                            Sliders[0].SetAmount(UISystem.CurrentGlobalGameData.MusicVolume / 3.0f);

                        // Let the screen know that the options changed
                        Callback(GUID, UIMessages.OptionsScreenMusicVolumeChanged, (int)System.Math.Round(UISystem.CurrentGlobalGameData.MusicVolume * 10.0f), 0);
                        Callback(GUID, UIMessages.PlayerSavedDataChanged, 0, 0);

                        // Update Sound Systems volume controls
                        UISystem.SoundSystem.SetVolume("Music", UISystem.CurrentGlobalGameData.MusicVolume);
                    }
                }

                // If the sound slider is selected then decrease it
                if (Selection == Selections.Sound)
                {
                    if (UISystem.CurrentGlobalGameData.SoundEffectVolume > 0.0f)
                    {
                        // Add to the ladder
                        UpDownLockout = 0.15f;
                        ThumbstickTimer = 0.05f;

                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                        UISystem.CurrentGlobalGameData.SoundEffectVolume -= 0.1f;
                        if (UISystem.CurrentGlobalGameData.SoundEffectVolume < 0.0f)
                            UISystem.CurrentGlobalGameData.SoundEffectVolume = 0.0f;

                        if (UISystem.CurrentGlobalGameData.SoundEffectVolume == 0.0f)
                            Sliders[1].SetAmount(0.0f);
                        else
                            Sliders[1].SetAmount(UISystem.CurrentGlobalGameData.SoundEffectVolume / 3.0f);
                        
                        
                        // Let the screen know that the options changed
                        Callback(GUID, UIMessages.OptionsScreenSoundVolumeChanged, (int)System.Math.Round(UISystem.CurrentGlobalGameData.SoundEffectVolume * 10.0f), 0);
                        Callback(GUID, UIMessages.PlayerSavedDataChanged, 0, 0);

                        // Update Sound Systems volume controls
                        UISystem.SoundSystem.SetVolume("Default", UISystem.CurrentGlobalGameData.SoundEffectVolume);
                    }
                }

                // If the sensitivity slider is selected then decrease it
                if (Selection == Selections.Sensitivity)
                {
                    // Add to the ladder
                    UpDownLockout = 0.15f;

                    if (UISystem.CurrentPlayerData.Sensitivity > 0.5f)
                    {
                        // Add to the ladder
                        UpDownLockout = 0.25f;
                        ThumbstickTimer = 0.15f;
                        UISystem.CurrentPlayerData.Sensitivity -= 0.1f;
                        if (UISystem.CurrentPlayerData.Sensitivity < 0.5f)
                            UISystem.CurrentPlayerData.Sensitivity = 0.5f;

                        // Update the slider
                        Sliders[2].SetAmount(UISystem.CurrentPlayerData.Sensitivity - 0.5f);

                        // Let the screen know that the options changed
                        Callback(GUID, UIMessages.OptionsScreenSensitivityChanged, (int)System.Math.Round(UISystem.CurrentPlayerData.Sensitivity * 10.0f), 0);
                        Callback(GUID, UIMessages.PlayerSavedDataChanged, 0, 0);
                    }
                }

                // If the brightness slider is selected then decrease it
                if (Selection == Selections.Brightness)
                {
                    if (UISystem.CurrentPlayerData.Brightness > 0.5f)
                    {
                        // Add to the ladder
                        UpDownLockout = 0.25f;
                        ThumbstickTimer = 0.15f;

                        UISystem.CurrentPlayerData.Brightness -= 0.1f;
                        if (UISystem.CurrentPlayerData.Brightness < 0.5f)
                            UISystem.CurrentPlayerData.Brightness = 0.5f;

                        // Update the slider
                        Sliders[3].SetAmount(UISystem.CurrentPlayerData.Brightness - 0.5f);

                        // Let the screen know that the options changed
                        Callback(GUID, UIMessages.OptionsScreenBrightnessChanged, (int)System.Math.Round(UISystem.CurrentPlayerData.Brightness * 10.0f), 0);
                        Callback(GUID, UIMessages.PlayerSavedDataChanged, 0, 0);
                    }
                }
            }
            #endregion

            #region Handle Back To Previous Screen

            // If A, B, Start or Back is pressed we should go back to the previous screen
            if ((UISystem.InputSystem.APressed(Controller)) || (UISystem.InputSystem.BPressed(Controller)) ||
                (UISystem.InputSystem.StartPressed(Controller)) || (UISystem.InputSystem.BackPressed(Controller)))
            {
                // Play a sound
                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);

                // Get the fader working
                FadeTimer = 1.0f;
                FadingOut = true;
                ExitMessage = UIMessages.OptionsScreenFinished;
                
                // Save Game Settings
                UISystem.CurrentGlobalGameData.Save(UISystem.GlobalSettingsDevice);

                // Save Player Settings
                UISystem.CurrentPlayerData.Save(UISystem.CurrentPlayerData.Device);
            }

            #endregion

            #region Handle Select Button

            // If X is pressed toggle the currently highlighted selection
            if (UISystem.InputSystem.XPressed(Controller))
            {
                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);

                if (Selection == Selections.Music)
                {
                    // Toggle music
                    UISystem.CurrentGlobalGameData.MusicOn = !UISystem.CurrentGlobalGameData.MusicOn;

                    if (UISystem.CurrentGlobalGameData.MusicOn)
                        Callback(GUID, UIMessages.OptionsScreenMusicOn, 0, 0);
                    else
                        Callback(GUID, UIMessages.OptionsScreenMusicOff, 0, 0);

                    // Let the screen know that the options changed
                    Callback(GUID, UIMessages.PlayerSavedDataChanged, 0, 0);
                }

                if (Selection == Selections.Sound)
                {
                    // Toggle sound
                    UISystem.CurrentGlobalGameData.SoundOn = !UISystem.CurrentGlobalGameData.SoundOn;
                    if (UISystem.CurrentGlobalGameData.SoundOn)
                        Callback(GUID, UIMessages.OptionsScreenSoundOn, 0, 0);
                    else
                        Callback(GUID, UIMessages.OptionsScreenSoundOff, 0, 0);

                    // Let the screen know that the options changed
                    Callback(GUID, UIMessages.PlayerSavedDataChanged, 0, 0);
                    
                }

                if (Selection == Selections.Vibrate)
                {
                    // Toggle Vibration
                    UISystem.CurrentPlayerData.VibrateOn = !UISystem.CurrentPlayerData.VibrateOn;
                    if (UISystem.CurrentPlayerData.VibrateOn)
                    {
                        // A vibration is started only when vibration is turned on, presumably as a
                        // sample for the player. Turning it off starts nothing.
                        UISystem.InputSystem.StartAutoVibrate(Controller);
                        Callback(GUID, UIMessages.OptionsScreenVibrateOn, 0, 0);
                    }
                    else
                    {
                        Callback(GUID, UIMessages.OptionsScreenVibrateOff, 0, 0);
                    }

                    // Let the screen know that the options changed
                    Callback(GUID, UIMessages.PlayerSavedDataChanged, 0, 0);
                }

                if (Selection == Selections.SwapSticks)
                {
                    // Toggle stick swapping
                    UISystem.CurrentPlayerData.SwapSticks = !UISystem.CurrentPlayerData.SwapSticks;
                    if (UISystem.CurrentPlayerData.SwapSticks)
                        Callback(GUID, UIMessages.OptionsScreenSwapSticksOn, 0, 0);
                    else
                        Callback(GUID, UIMessages.OptionsScreenSwapSticksOff, 0, 0);

                    // Let the screen know that the options changed
                    Callback(GUID, UIMessages.PlayerSavedDataChanged, 0, 0);
                }

                if (Selection == Selections.SwapY)
                {
                    // Toggle Y axis inversion
                    UISystem.CurrentPlayerData.SwapY = !UISystem.CurrentPlayerData.SwapY;
                    if (UISystem.CurrentPlayerData.SwapY)
                        Callback(GUID, UIMessages.OptionsScreenSwapRightYAxisOn, 0, 0);
                    else
                        Callback(GUID, UIMessages.OptionsScreenSwapRightYAxisOff, 0, 0);

                    // Let the screen know that the options changed
                    Callback(GUID, UIMessages.PlayerSavedDataChanged, 0, 0);
                }

                // Update the screen
                UpdateControls();
            }

            #endregion

            #region Update Timers

            // Update Sliders
            Sliders[0].Update(TimePassed);
            Sliders[1].Update(TimePassed);
            Sliders[2].Update(TimePassed);
            Sliders[3].Update(TimePassed);

            #endregion

            return true;
        }           

        public override void Draw(float TimePassed)
        {
            // SaveState restores the device render state after this batch, so drawing the menu
            // does not disturb any 3D state drawn before it.
            UISystem.DrawBatch.Begin(Microsoft.Xna.Framework.Graphics.SpriteBlendMode.AlphaBlend, Microsoft.Xna.Framework.Graphics.SpriteSortMode.Deferred, Microsoft.Xna.Framework.Graphics.SaveStateMode.SaveState);
            Background.Draw(UISystem.DrawBatch);
            UISystem.DrawBatch.End();
        }
        #endregion
    }
}
