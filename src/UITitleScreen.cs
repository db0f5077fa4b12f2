/*
 * Runs the title menu. It loads its own textures, then fades in a title and a six-button grid over
 * a background of drifting translucent ghosts. The D-pad or left stick of any controller moves a
 * highlight and a marker. Pressing A or Start either inserts another window at the front of
 * UISystem.Windows or begins a fade-out. Several buttons first pass through chains of message box,
 * sign-in and storage-device windows, whose handlers here decide what opens next. When the
 * fade-out ends, the screen unloads its content, removes the first window and sends
 * StartGameRequested through Callback.
 */
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace UILibrary
{
    public class UITitleScreen : UIWindow
    {
        /// <summary>
        /// Static, so all instances share it. Each constructor replaces it with a fresh manager,
        /// and the quit and start paths unload and dispose it before the first window is removed.
        /// </summary>
        internal static ContentManager Content=null;
        UIGridFrameWindow Background=null;
        UIPictureWindow Title = null;
        UIPictureWindow TitleBackground = null;
        /// <summary>
        /// Ghosts and the GhostX, GhostY, GhostTimer and GhostSpeed arrays are parallel: entry i of
        /// each describes one ghost, for indexes 0 to 6.
        /// </summary>
        UIPictureWindow[] Ghosts = new UIPictureWindow[7];
        UIPictureWindow Marker = null;
        /// <summary>
        /// Index into Buttons, from 0 to 5. It equals the Options value of the highlighted button,
        /// which is what the A/Start checks in Update compare against. Indexes 0 to 2 form the left
        /// column and 3 to 5 the right.
        /// </summary>
        Int32 SelectedButton = 0;
        Int32 OnButton = 0;
        UIPictureWindow[] Buttons = new UIPictureWindow[7];
        /// <summary>
        /// The order of these values matters. The constructor walks them to pick each button's
        /// texture name and grid slot, so Play is button 0 and Quit is button 5.
        /// </summary>
        enum Options
        {
            Play,
            Help,
            Ranks,
            Options,
            Tell,
            Quit
        }

        Color GhostColor = new Color(1f, 1f, 1f, 0.25f);
        /// <summary>
        /// GhostX is the centre of a ghost's sideways sway. GhostTimer runs from 0 to 1 as the
        /// ghost rises, and GhostSpeed is how much total TimePassed one full rise takes.
        /// </summary>
        Single[] GhostX = new Single[7];
        Single[] GhostY = new Single[7];
        Single[] GhostTimer = new Single[7];
        Single[] GhostSpeed = new Single[7];
        Random RandomNumbers = new Random();
        Single TotalTimePassed = 0;

        public UITitleScreen(UIMessageHandler Handler, ContentManager cm)
        {
            Callback = Handler;
            // A separate ContentManager over the game's service provider, so a later Unload frees
            // only the assets this screen loaded.
            Content = new ContentManager(cm.ServiceProvider);
            Content.RootDirectory = "Content\\UILibrary";
            TitleBackground = new UIPictureWindow();
            TitleBackground.SetUp(0, 0, Content.Load<Texture2D>("TitleScreen\\Background"));
            // Counts from 1 to 7 because the ghost textures are numbered from 1; the arrays use i
            // - 1.
            for (int i = 1; (i < 8); i++)
            {
                Ghosts[i - 1] = new UIPictureWindow();
                Ghosts[i - 1].SetUp(0, 720, Content.Load<Texture2D>("TitleScreen\\Ghosts\\Ghost" + i.ToString()));
                Ghosts[i - 1].DrawColor = GhostColor;
                // Random start: X from 0 to 1279, a rise time from 1 up to just under 4, and a
                // timer from 0 to 1 so the ghosts begin spread along their paths rather than
                // rising together. GhostY is recomputed from the timer on the first update.
                GhostX[i - 1] = RandomNumbers.Next(1280);
                GhostY[i - 1] = 720;
                GhostSpeed[i - 1] = ((Single)RandomNumbers.NextDouble()*3.0f)+1.0f;
                GhostTimer[i - 1] = (Single)RandomNumbers.NextDouble();
            }
            Title = new UIPictureWindow();
            Title.SetUp(267, 3, Content.Load<Texture2D>("TitleScreen\\Title"));
            Background = new UIGridFrameWindow();
            Background.CreateNoTitle(0, 0, 1280, 720, "");
            Background.SetVisible(true);
            Options Option = Options.Play;
            // Lays out the buttons in two columns of three: i from 0 to 2 at X 190, i from 3 to 5
            // at X 700, with rows at Y 291, 371 and 461. For example, i = 4 gives (700, 371), the
            // Tell button. Each button gets a normal and a Selected texture named after the
            // current Options value, which advances once per pass.
            for (int i = 0; (i < 6); i++)
            {
                Int32 X = 190;
                if (i > 2) X = 700;
                Int32 Y = 291;
                if ((i == 1) || (i == 4)) Y = 371;
                if ((i == 2) || (i == 5)) Y = 461;
                Buttons[i] = new UIPictureWindow();
                Buttons[i].SetUp(X, Y, Content.Load<Texture2D>("TitleScreen\\" + Option.ToString()), Content.Load<Texture2D>("TitleScreen\\" + Option.ToString() + "Selected"));
                // Buttons are children of Background, so they are drawn and faded with it.
                Background.AddChild(Buttons[i]);
                Option += 1;
            }

            Buttons[0].ShowSecondImage = true;
            Marker = new UIPictureWindow();
            Marker.SetUp(0, 0, Content.Load<Texture2D>("TitleScreen\\Marker"));
            // The marker is also a child of Background; Update moves it beside the selected
            // button.
            Background.AddChild(Marker);

            // In trial mode the third slot, Ranks, shows Buy pictures instead.
            // UpdateButtonPositions leaves them in place while trial mode lasts.
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                Buttons[2].SetPicture(Content.Load<Texture2D>("TitleScreen\\Buy"));
                Buttons[2].SetPicture2(Content.Load<Texture2D>("TitleScreen\\BuySelected"));
                UISystem.ErrorMessage = "In Trial Mode";
            }
            UpdateButtonPositions();
            SelectedButton = 0;
            // Background and Title start fully transparent, and FadingIn makes Update raise them
            // to opaque. TitleBackground and the ghosts are not part of this fade.
            Background.SetWindowAlpha(0.0f);
            Title.SetWindowAlpha(0.0f);
            FadingIn = true;
            // Pushes the saved audio settings to the game at startup; volumes go out as the
            // nearest whole tenths, so 0.7 is sent as 7.
            if (UISystem.CurrentGlobalGameData.MusicOn == true)
                Callback(GUID, UIMessages.OptionsScreenMusicOn, 0, 0);
            else
                Callback(GUID, UIMessages.OptionsScreenMusicOff, 0, 0);
            if (UISystem.CurrentGlobalGameData.SoundOn==true)
                Callback(GUID, UIMessages.OptionsScreenSoundOn, 0, 0);
            else
                Callback(GUID, UIMessages.OptionsScreenSoundOff, 0, 0);
            Callback(GUID, UIMessages.OptionsScreenSoundVolumeChanged, (Int32)Math.Round(UISystem.CurrentGlobalGameData.SoundEffectVolume * 10), 0);
            Callback(GUID, UIMessages.OptionsScreenMusicVolumeChanged, (Int32)Math.Round(UISystem.CurrentGlobalGameData.MusicVolume * 10), 0);
        }

        private void DoButtonScroll(Single TimePassed)
        {
            OnButton = SelectedButton;
        }

        /// <summary>
        /// Restores the Ranks pictures on the third button whenever the game is not in trial mode.
        /// Update calls this on every frame without a fade-out, so the Buy button changes back to
        /// Ranks once trial mode ends.
        /// </summary>
        private void UpdateButtonPositions()
        {
            if (Guide.IsTrialMode == false)
            {
                Buttons[2].SetPicture(Content.Load<Texture2D>("TitleScreen\\Ranks"));
                Buttons[2].SetPicture2(Content.Load<Texture2D>("TitleScreen\\RanksSelected"));
            }
        }

        /// <summary>
        /// Runs when the quit confirmation closes, and only MB_OK quits. It frees this screen's
        /// content, ignoring any error from doing so. It then removes the first window in
        /// UISystem.Windows, saves player data and asks the game to exit.
        /// </summary>
        public void QuitMessageBoxHandler(Guid WindowGUID, UIMessages Message, Int32 Data1, Int32 Data2)
        {
            if (Message == UIMessages.MB_OK)
            {
                try
                {
                    Content.Unload();
                    Content.Dispose();
                }
                catch
                {
                }
                UISystem.Windows.RemoveAt(0);
                
                UISystem.SavePlayerData();
                Callback(GUID, UIMessages.ExitGameRequested, 0, 0);
            }
        }

        /// <summary>
        /// Used for boxes where nothing follows the answer; every result is ignored.
        /// </summary>
        public void DefaultMessageBoxHandler(Guid WindowGUID, UIMessages Message, Int32 Data1, Int32 Data2)
        {
        }

        /// <summary>
        /// After a successful sign-in, this opens a device picker if no storage device is set and
        /// none was cancelled before. StorageDeviceHandler only records the picker's result, so no
        /// further window follows.
        /// </summary>
        public void AwardSignInHandler(Guid WindowGUID, UIMessages Message, Int32 Data1, Int32 Data2)
        {
            if (Data1 == (Int32)UISignIn.UISignInResults.OKSelected)
            {
                if (UISystem.CurrentPlayerData.Device == null)
                {
                    if (UISystem.CurrentPlayerData.SaveCancelled == false)
                    {
                        UIGetStorageDevice GetDevice = new UIGetStorageDevice(StorageDeviceHandler, UISystem.ActiveController);
                        UISystem.Windows.Insert(0, GetDevice);
                    }
                }
            }
        }

        /// <summary>
        /// On MB_OK, opens the sign-in window that reports to AwardSignInHandler; any other answer
        /// does nothing.
        /// </summary>
        public void AwardSignInMessageBoxHandler(Guid WindowGUID, UIMessages Message, Int32 Data1, Int32 Data2)
        {
            if (Message == UIMessages.MB_OK)
            {
                UISignIn SignIn = new UISignIn(AwardSignInHandler, UISystem.ActiveController);
                UISystem.Windows.Insert(0, SignIn);
            }
        }

        /// <summary>
        /// Options path after the sign-in window. A successful sign-in leads to the device picker
        /// when one is still needed, and otherwise straight to the options window. A result other
        /// than OKSelected opens nothing.
        /// </summary>
        public void OptionsSignInHandler(Guid WindowGUID, UIMessages Message, Int32 Data1, Int32 Data2)
        {
            if (Data1 == (Int32)UISignIn.UISignInResults.OKSelected)
            {
                if (UISystem.CurrentPlayerData.Device == null)
                {
                    if (UISystem.CurrentPlayerData.SaveCancelled == false)
                    {
                        UIGetStorageDevice GetDevice = new UIGetStorageDevice(OptionsStorageDeviceHandler, UISystem.ActiveController);
                        UISystem.Windows.Insert(0, GetDevice);
                        return;
                    }
                }
                // With no device picker shown the options window opens at once; a shown picker
                // opens it once a device is chosen.
                UIOptionsWindow Options = new UIOptionsWindow(Callback, UISystem.ActiveController);
                UISystem.Windows.Insert(0, Options);
            }
        }

        /// <summary>
        /// Play path after the sign-in window. On success, with no device and no earlier cancel, it
        /// shows the picker that reports to StartStorageDeviceHandler, which starts the fade-out
        /// once a device is chosen.
        /// </summary>
        public void StartSignInHandler(Guid WindowGUID, UIMessages Message, Int32 Data1, Int32 Data2)
        {
            if (Data1 == (Int32)UISignIn.UISignInResults.OKSelected)
            {
                if (UISystem.CurrentPlayerData.Device == null)
                {
                    if (UISystem.CurrentPlayerData.SaveCancelled == false)
                    {
                        UIGetStorageDevice GetDevice = new UIGetStorageDevice(StartStorageDeviceHandler, UISystem.ActiveController);
                        UISystem.Windows.Insert(0, GetDevice);
                    }
                }
            }
        }

        /// <summary>
        /// Answer to the options sign-in prompt: MB_OK opens sign-in, and any other answer, such as
        /// Don't Save, opens the options window without a device.
        /// </summary>
        public void OptionsSignInMessageBoxHandler(Guid WindowGUID, UIMessages Message, Int32 Data1, Int32 Data2)
        {
            if (Message == UIMessages.MB_OK)
            {
                UISignIn SignIn = new UISignIn(OptionsSignInHandler, UISystem.ActiveController);
                UISystem.Windows.Insert(0, SignIn);
            }
            else
            {
                UIOptionsWindow Options = new UIOptionsWindow(Callback, UISystem.ActiveController);
                UISystem.Windows.Insert(0, Options);
            }
        }

        /// <summary>
        /// Answer to the start prompt: MB_OK opens sign-in, and any other answer begins the
        /// fade-out at once, with no sign-in or device picker.
        /// </summary>
        public void StartSignInMessageBoxHandler(Guid WindowGUID, UIMessages Message, Int32 Data1, Int32 Data2)
        {
            if (Message == UIMessages.MB_OK)
            {
                UISignIn SignIn = new UISignIn(StartSignInHandler, UISystem.ActiveController);
                UISystem.Windows.Insert(0, SignIn);
            }
            else
            {
                FadeTimer = 1.0f;
                FadingOut = true;
            }
        }

        /// <summary>
        /// Called when the buy-me window closes. If the game is still in trial mode, it follows up
        /// with the quit confirmation whatever the answer was.
        /// </summary>
        public void BuyMeHandler(Guid WindowGUID, UIMessages Message, Int32 Data1, Int32 Data2)
        {
            if (Guide.IsTrialMode == true)
            {
                UIMessageBox MessageBox = new UIMessageBox("Quit Game:", "Are you sure you want to exit to the dashboard?", "Yes", "No", QuitMessageBoxHandler);
                UISystem.Windows.Insert(0, MessageBox);
            }
        }

        /// <summary>
        /// Device is set before the null check, so a cancelled picker leaves it null, and
        /// SaveCancelled stops later Play and Options presses from asking again. With a device, the
        /// player data is reloaded from it, replacing CurrentPlayerData, and Device is set again on
        /// the new object.
        /// </summary>
        public void StorageDeviceHandler(Microsoft.Xna.Framework.Storage.StorageDevice NewDevice)
        {
            UISystem.CurrentPlayerData.Device = NewDevice;
            if (NewDevice == null)
            {
                UISystem.CurrentPlayerData.SaveCancelled = true;
            }
            else
            {
                UISystem.CurrentPlayerData = PlayerData.Load(NewDevice);
                UISystem.CurrentPlayerData.Device = NewDevice;
            }
        }

        /// <summary>
        /// Handles storage the same way as StorageDeviceHandler, then opens the options window
        /// whether or not a device was chosen.
        /// </summary>
        public void OptionsStorageDeviceHandler(Microsoft.Xna.Framework.Storage.StorageDevice NewDevice)
        {
            UISystem.CurrentPlayerData.Device = NewDevice;
            if (NewDevice == null)
            {
                UISystem.CurrentPlayerData.SaveCancelled = true;
            }
            else
            {
                UISystem.CurrentPlayerData = PlayerData.Load(NewDevice);
                UISystem.CurrentPlayerData.Device = NewDevice;
            }
            UIOptionsWindow Options = new UIOptionsWindow(Callback, UISystem.ActiveController);
            UISystem.Windows.Insert(0, Options);
        }

        /// <summary>
        /// A null device reopens the picker with this same handler instead of setting
        /// SaveCancelled, so this path reaches the fade-out only once a device is chosen.
        /// </summary>
        public void StartStorageDeviceHandler(Microsoft.Xna.Framework.Storage.StorageDevice NewDevice)
        {
            UISystem.CurrentPlayerData.Device = NewDevice;
            if (NewDevice == null)
            {
                UIGetStorageDevice GetDevice = new UIGetStorageDevice(StartStorageDeviceHandler, UISystem.ActiveController);
                UISystem.Windows.Insert(0, GetDevice);
            }
            else
            {
                UISystem.CurrentPlayerData = PlayerData.Load(NewDevice);
                UISystem.CurrentPlayerData.Device = NewDevice;
                FadeTimer = 1.0f;
                FadingOut = true;
            }
        }

        /// <summary>
        /// Each frame, fades in, moves the ghosts, and then either runs the fade-out or handles
        /// menu input. No input is read during a fade-out, and at its end the screen removes the
        /// first window and starts the game.
        /// </summary>
        public override Boolean Update(Single TimePassed)
        {
            if (FadingIn == true)
            {
                // FadeTimer doubles as the alpha. It rises at twice TimePassed, so the fade-in
                // finishes once TimePassed has summed to 0.5; at 0.016 per frame that takes 32
                // frames.
                FadeTimer += TimePassed * 2.0f;
                if (FadeTimer>=1.0f)
                {
                    FadeTimer = 1.0f;
                    FadingIn = false;
                }
                Background.SetWindowAlpha(FadeTimer);
                Title.SetWindowAlpha(FadeTimer);
            }
            TotalTimePassed += TimePassed * 2.0f;
            for (int i = 0; (i < 7); i++)
            {
                // A ghost's timer grows by TimePassed divided by its rise time, and Lerp maps
                // timer 0 to Y 720 and timer 1 to Y -290. For a rise time of 2 and a TimePassed of
                // 0.5, the timer gains 0.25 and Y moves 252.5 upward.
                GhostTimer[i] += TimePassed / GhostSpeed[i];
                GhostY[i] = MathHelper.Lerp(720.0f, -290.0f, GhostTimer[i]);
                // Once a ghost reaches -290, it goes back to Y 720 at a new random X. It gets a
                // new rise time from 2 up to just under 5, and its timer resets to 0.
                if (GhostY[i]<=-290.0f)
                {
                    GhostY[i] = 720.0f;
                    GhostX[i] = RandomNumbers.Next(1280);
                    GhostSpeed[i] = ((Single)RandomNumbers.NextDouble() * 3.0f) + 2.0f;
                    GhostTimer[i] = 0.0f;
                }
                // Sways the ghost sideways by up to 145 pixels either side of GhostX. For example,
                // a timer of 0.314 gives sin(1.57), which is about 1, placing the ghost about 145
                // pixels right of GhostX.
                Ghosts[i].SetXY((Int32)(GhostX[i]+(Single)(Math.Sin(GhostTimer[i]*5.0f)*145.0f)), (Int32)GhostY[i]);
            }

            // FadeTimer falls from 1 at twice TimePassed. Here the ghosts fade along with
            // Background and Title, unlike during the fade-in.
            if (FadingOut == true)
            {
                FadeTimer -= TimePassed * 2.0f;
                if (FadeTimer <= 0.0f)
                {
                    FadeTimer = 0.0f;
                    FadingOut = false;
                    try
                    {
                        Content.Unload();
                        Content.Dispose();
                    }
                    catch
                    {
                    }                    
                    UISystem.Windows.RemoveAt(0);
                    // Data1 carries the controller that last pressed A or Start, as a PlayerIndex
                    // value.
                    Callback(GUID, UIMessages.StartGameRequested, (Int32)UISystem.ActiveController, 0);
                    return (false);
                }
                else
                {
                    Background.SetWindowAlpha(FadeTimer);
                    Title.SetWindowAlpha(FadeTimer);
                    for (int i = 0; i < 7; i++) Ghosts[i].SetWindowAlpha(FadeTimer);
                    return (true);
                }
            }
            else
            {
                // Right and left both switch columns by adding or subtracting 3, because there are
                // only two columns. From Help (1), either press goes to Tell (4).
                if (UISystem.InputSystem.HasDPadRightBeenPressedOnAnyController() == true)
                {
                    if (SelectedButton < 3)
                    {
                        SelectedButton += 3;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                    }
                    else
                    {
                        SelectedButton -= 3;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                    }
                }
                if (UISystem.InputSystem.HasDPadLeftBeenPressedOnAnyController() == true)
                {
                    if (SelectedButton > 2)
                    {
                        SelectedButton -= 3;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                    }
                    else
                    {
                        SelectedButton += 3;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                    }
                }
                // Down steps through the six buttons in index order and wraps from 5 to 0, so from
                // Ranks (2) it goes to the top of the right column, Options (3). Up runs the other
                // way and wraps from 0 to 5.
                if (UISystem.InputSystem.HasDPadDownBeenPressedOnAnyController() == true)
                {
                    if (SelectedButton < 5)
                    {
                        SelectedButton += 1;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                    }
                    else
                    {
                        SelectedButton = 0;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                    }
                }
                if (UISystem.InputSystem.HasDPadUpBeenPressedOnAnyController() == true)
                {
                    if (SelectedButton > 0)
                    {
                        SelectedButton -= 1;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                    }
                    else
                    {
                        SelectedButton = 5;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                    }
                }
                // Stick moves repeat only after ThumbstickTimer has counted down to 0. Each move
                // resets it to ANALOG_FREQUENCY, which limits how fast a held stick scrolls.
                if (ThumbstickTimer > 0)
                {
                    ThumbstickTimer -= TimePassed;
                    if (ThumbstickTimer < 0) ThumbstickTimer = 0;
                }
                if (ThumbstickTimer == 0)
                {
                    // Reads the left stick of every controller; past ANALOG_DEADZONE, a stick
                    // makes the same moves as the D-pad.
                    for (PlayerIndex PIndex = PlayerIndex.One; PIndex <= PlayerIndex.Four; PIndex++)
                    {
                        if (UISystem.InputSystem.GetLeftStickXPosition(PIndex) > UISystem.ANALOG_DEADZONE)
                        {
                            if (SelectedButton < 3)
                            {
                                SelectedButton += 3;
                                UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                                ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                            }
                            else
                            {
                                SelectedButton -= 3;
                                UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                                ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                            }
                        }
                        if (UISystem.InputSystem.GetLeftStickXPosition(PIndex) < -UISystem.ANALOG_DEADZONE)
                        {
                            if (SelectedButton > 2)
                            {
                                SelectedButton -= 3;
                                UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                                ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                            }
                            else
                            {
                                SelectedButton += 3;
                                UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                                ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                            }
                        }
                        // A negative Y means the stick is pushed down, so it moves like D-pad
                        // Down; a positive Y moves like Up.
                        if (UISystem.InputSystem.GetLeftStickYPosition(PIndex) < -UISystem.ANALOG_DEADZONE)
                        {
                            if (SelectedButton < 5)
                            {
                                SelectedButton += 1;
                                UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                                ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                            }
                            else
                            {
                                SelectedButton = 0;
                                UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                                ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                            }
                        }
                        if (UISystem.InputSystem.GetLeftStickYPosition(PIndex) > UISystem.ANALOG_DEADZONE)
                        {
                            if (SelectedButton > 0)
                            {
                                SelectedButton -= 1;
                                UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                                ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                            }
                            else
                            {
                                SelectedButton = 5;
                                UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                                ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                            }
                        }
                    }
                }

                // Only the selected button shows its Selected picture, and the marker sits 56
                // pixels to its left on the same Y.
                for (int i = 0; (i < 6); i++)
                {
                    Buttons[i].ShowSecondImage = false;
                }
                Buttons[SelectedButton].ShowSecondImage = true;
                Marker.SetXY(Buttons[SelectedButton].X-56, Buttons[SelectedButton].Y);
                // Back asks to quit outside trial mode. In trial mode it opens the buy-me window,
                // whose handler then asks to quit if the game is still a trial.
                if (UISystem.InputSystem.HasBackBeenPressedOnAnyController() == true)
                {
                    UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
                    if (Guide.IsTrialMode == false)
                    {
                        UIMessageBox MessageBox = new UIMessageBox("Quit Game:", "Are you sure you want to exit to the dashboard?", "Yes", "No", QuitMessageBoxHandler);
                        UISystem.Windows.Insert(0, MessageBox);
                    }
                    else
                    {
                        UIBuyMe BuyMe = new UIBuyMe(BuyMeHandler, UISystem.ActiveController);
                        UISystem.Windows.Insert(0, BuyMe);
                    }
                }
                if (UISystem.InputSystem.HasStartBeenPressedOnAnyController() == true || UISystem.InputSystem.HasABeenPressedOnAnyController() == true)
                {
                    UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
                    // The controller that pressed last becomes ActiveController, and the sign-in,
                    // picker and message windows opened below are given it.
                    UISystem.ActiveController = UISystem.InputSystem.LastControllerPressed;
                    UISystem.InputSystem.ResetControllers();
                    // Options needs a signed-in gamer at ActiveController; a null gamer or an
                    // exception from the lookup shows the sign-in prompt. A signed-in gamer still
                    // gets a device picker if no device is set and none was cancelled. Otherwise
                    // the options window opens directly.
                    if (SelectedButton == (int)Options.Options)
                    {
                        SignedInGamer Gamer = null;
                        try
                        {
                            Gamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[UISystem.ActiveController];
                            if (Gamer == null)
                            {
                                UIMessageBox MessageBox = new UIMessageBox(UISystem.ActiveController, "Options:", "Only signed in gamers can save their options.", "Sign In", "Don't Save", OptionsSignInMessageBoxHandler);
                                UISystem.Windows.Insert(0, MessageBox);
                                return (true);
                            }
                        }
                        catch
                        {
                            UIMessageBox MessageBox = new UIMessageBox(UISystem.ActiveController, "Options:", "Only signed in gamers can save their options.", "Sign In", "Don't Save", OptionsSignInMessageBoxHandler);
                            UISystem.Windows.Insert(0, MessageBox);
                            return (true);
                        }
                        if (UISystem.CurrentPlayerData.Device == null)
                        {
                            if (UISystem.CurrentPlayerData.SaveCancelled == false)
                            {
                                UIGetStorageDevice GetDevice = new UIGetStorageDevice(OptionsStorageDeviceHandler, UISystem.ActiveController);
                                UISystem.Windows.Insert(0, GetDevice);
                                return (true);
                            }
                        }
                        UIOptionsWindow Options = new UIOptionsWindow(Callback, UISystem.ActiveController);
                        UISystem.Windows.Insert(0, Options);
                    }
                    // Help opens the instructions window, which has no handler.
                    if (SelectedButton == (int)Options.Help)
                    {
                        UIInstructions Instructions = new UIInstructions();
                        UISystem.Windows.Insert(0, Instructions);
                    }
                    // In trial mode, Ranks (now shown as Buy) opens the buy-me window with a
                    // handler that ignores its result; otherwise it opens the rankings window.
                    if (SelectedButton == (int)Options.Ranks)
                    {
                        if (Guide.IsTrialMode == true)
                        {
                            UIBuyMe BuyMe = new UIBuyMe(DefaultMessageBoxHandler, UISystem.ActiveController);
                            UISystem.Windows.Insert(0, BuyMe);
                        }
                        else
                        {
                            UIRankingsWindow RankingsWindow = new UIRankingsWindow(Callback, UISystem.ActiveController, UIRankingsWindow.RankModes.WarehouseLit);
                            UISystem.Windows.Insert(0, RankingsWindow);
                        }
                    }
                    if (SelectedButton == (int)Options.Tell)
                    {
                        UISystem.InputSystem.ResetControllers();
                        // The Tell option checks sign-in, a LIVE connection, then messaging
                        // privileges, showing one message box for the first that fails. A failed
                        // gamer lookup counts as nobody signed in, as it does for Play and Options.
                        SignedInGamer Gamer = null;
                        try
                        {
                            Gamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[UISystem.ActiveController];
                        }
                        catch
                        {
                        }
                        if (Gamer == null)
                        {
                            UIMessageBox MessageBox = new UIMessageBox("Tell a Friend:", "You must be signed into a GamerTag to use this feature.", "", "Cancel", DefaultMessageBoxHandler);
                            UISystem.Windows.Insert(0, MessageBox);
                            return (false);
                        }
                        if (Gamer.IsSignedInToLive == false)
                        {
                            UIMessageBox MessageBox = new UIMessageBox("Tell a Friend:", "Your GamerTag must be signed into Xbox LIVE to use this feature.", "", "Cancel", DefaultMessageBoxHandler);
                            UISystem.Windows.Insert(0, MessageBox);
                            return (false);
                        }
                        if (Gamer.Privileges.AllowCommunication==GamerPrivilegeSetting.Blocked)
                        {
                            UIMessageBox MessageBox = new UIMessageBox("Tell a Friend:", "Your GamerTag must be allowed to send text messages to use this feature.", "", "Cancel", DefaultMessageBoxHandler);
                            UISystem.Windows.Insert(0, MessageBox);
                            return (false);
                        }
                        // Opens the system message composer with text for either the trial or the
                        // full game. Any exception, including the guide already being visible, is
                        // ignored.
                        try
                        {
                            if (Guide.IsTrialMode == true)
                                Guide.ShowComposeMessage(UISystem.ActiveController, "Hey! I just tried Avatar Pumpkin Smash and thought you would like it too. Go to the Games Marketplace, Explore Game Content, then Indie Games to download the FREE Trial.", null);
                            else
                                Guide.ShowComposeMessage(UISystem.ActiveController, "Hey! I'm playing Avatar Pumpkin Smash and thought you would like it too. Go to the Games Marketplace, Explore Game Content, then Indie Games to download the FREE Trial. If you unlock it, we can play together!", null);
                        }
                        catch (GuideAlreadyVisibleException)
                        {
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // Outside trial mode, Quit shows the confirmation. In trial mode, a signed-in
                    // gamer sees the buy-me window first, while no gamer or a failed lookup goes
                    // straight to the confirmation.
                    if (SelectedButton == (int)Options.Quit)
                    {
                        if (Guide.IsTrialMode == false)
                        {
                            UIMessageBox MessageBox = new UIMessageBox("Quit Game:", "Are you sure you want to exit to the dashboard?", "Yes", "No", QuitMessageBoxHandler);
                            UISystem.Windows.Insert(0, MessageBox);
                        }
                        else
                        {
                            try
                            {
                                SignedInGamer Gamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[UISystem.ActiveController];
                                if (Gamer != null)
                                {
                                    UISystem.InputSystem.ResetControllers();
                                    UIBuyMe BuyMe = new UIBuyMe(BuyMeHandler, UISystem.ActiveController);
                                    UISystem.Windows.Insert(0, BuyMe);
                                }
                                else
                                {
                                    UIMessageBox MessageBox = new UIMessageBox("Quit Game:", "Are you sure you want to exit to the dashboard?", "Yes", "No", QuitMessageBoxHandler);
                                    UISystem.Windows.Insert(0, MessageBox);
                                }
                            }
                            catch
                            {
                                UIMessageBox MessageBox = new UIMessageBox("Quit Game:", "Are you sure you want to exit to the dashboard?", "Yes", "No", QuitMessageBoxHandler);
                                UISystem.Windows.Insert(0, MessageBox);
                            }
                        }
                    }
                    // Play makes the same checks as Options. No gamer or a failed lookup shows the
                    // start prompt, and a missing device with no earlier cancel shows the picker.
                    // Otherwise the fade-out starts.
                    if (SelectedButton == (int)Options.Play)
                    {
                        SignedInGamer Gamer = null;
                        try
                        {
                            Gamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[UISystem.ActiveController];
                            if (Gamer == null)
                            {
                                UIMessageBox MessageBox = new UIMessageBox(UISystem.ActiveController, "Start Game:", "Only signed in gamers can save their data and earn awards.", "Sign In", "Don't Save", StartSignInMessageBoxHandler);
                                UISystem.Windows.Insert(0, MessageBox);
                                return (true);
                            }
                        }
                        catch
                        {
                            UIMessageBox MessageBox = new UIMessageBox(UISystem.ActiveController, "Start Game:", "Only signed in gamers can save their data and earn awards.", "Sign In", "Don't Save", StartSignInMessageBoxHandler);
                            UISystem.Windows.Insert(0, MessageBox);
                            return (true);
                        }
                        if (UISystem.CurrentPlayerData.Device == null)
                        {
                            if (UISystem.CurrentPlayerData.SaveCancelled == false)
                            {
                                UIGetStorageDevice GetDevice = new UIGetStorageDevice(StartStorageDeviceHandler, UISystem.ActiveController);
                                UISystem.Windows.Insert(0, GetDevice);
                                return (true);
                            }
                        }

                        FadeTimer = 1.0f;
                        FadingOut = true;
                    }
                }
                UpdateButtonPositions();
                return (true);
            }
        }

        /// <summary>
        /// Draws in call order within one deferred batch, so later items cover earlier ones: the
        /// background picture, then the ghosts, then the title, and last the frame holding the
        /// buttons and marker. Exceptions while drawing are swallowed, so End is still called.
        /// </summary>
        public override void Draw(Single TimePassed)
        {
            UISystem.DrawBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            try
            {
                TitleBackground.Draw(UISystem.DrawBatch);
                for (int i = 0; (i < 7); i++)
                    Ghosts[i].Draw(UISystem.DrawBatch);
                Title.Draw(UISystem.DrawBatch);
                Background.Draw(UISystem.DrawBatch);
            }
            catch
            {
            }
            UISystem.DrawBatch.End();
        }
    }
}
