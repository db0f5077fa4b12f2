/*
 * Shows a four-tile venue picker inside the setup wizard and writes the chosen venue into the
 * shared wizard data. The constructor loads textures into its own content manager, builds the 2x2
 * grid and the Back/Next buttons, and reports both the start and the current location through the
 * callback. Update runs every frame: it fades the screen in, moves the highlight from d-pad or
 * stick input, and animates the tile sizes. Confirm or cancel starts a fade-out, and when that
 * ends the exit message is sent, the wizard is stepped and the content is released. In race-end
 * mode, confirming skips the fade and removes the picker at once.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace UILibrary
{
    public class UIWizardVenueSetup : UIWindow
    {
        /// <summary>
        /// Static, so it is shared by every instance. Each constructor replaces it with a new
        /// manager, and each exit path unloads and disposes it.
        /// </summary>
        internal static ContentManager Content;
        private UIGridFrameWindow MapsWindow = null;
        private UIPictureWindow BackgroundPicture = null;
        private UIPictureWindow WindowPicture = null;
        private UIPictureWindow Back = null;
        private UIPictureWindow Next = null;

        private bool Canceled = false;

        private int MaxMaps = 4;
        /// <summary>
        /// Tile index in grid order: 0 top-left, 1 top-right, 2 bottom-left, 3 bottom-right. It is
        /// not the same numbering as TempWizardData.Location, because the mappings in the
        /// constructor and UpdateLocation swap 1 and 2.
        /// </summary>
        private int SelectedMapNumber = 0;
        private UIPictureWindow[] Buttons_Maps = new UIPictureWindow[4];
        private float[] ButtonScale_Maps = new float[7];

        /// <summary>
        /// The member order matches the tile order, and the member names form texture paths,
        /// because the enum value converts to its name when joined to a string.
        /// </summary>
        private enum Options_Map : int
        {
            WarehouseLit,
            OutdoorDay,
            WarehouseDark,
            OutdoorNight
        }

        public enum VenueSetupCommands
        {
            None,
            HostSuccess,
            HostFail
        }

        /// <summary>
        /// Chooses how the picker exits. RaceEnd hides Back, relabels Next "Finished", ignores
        /// cancel and removes itself on confirm. After a confirmed fade-out, HostPublicGame steps
        /// the wizard to 11 and the other modes step it to 10.
        /// </summary>
        public enum VenueSetupMode
        {
            SinglePlayer,
            HostPublicGame,
            HostPrivateGame,
            RaceEnd
        }


		private PlayerIndex Controller = PlayerIndex.One;
        private UIMessages ExitMessage = UIMessages.None;

        private VenueSetupMode SetupMode = VenueSetupMode.SinglePlayer;


        /// <summary>
        /// Reset to None by the constructor and by a race-end confirm; the shown code writes no
        /// other value.
        /// </summary>
        public static VenueSetupCommands Command = VenueSetupCommands.None;
        public bool IsStartingHost = false;

		public UIWizardVenueSetup(UIMessageHandler Handler, PlayerIndex ActiveController, ContentManager cm, VenueSetupMode Mode)
        {
            Callback = Handler;
            Controller = ActiveController;
            // A separate manager built on the caller's service provider, so this screen's textures
            // can be unloaded together without touching the caller's content.
            Content = new ContentManager(cm.ServiceProvider);
            Content.RootDirectory = "Content\\UILibrary";


            SetupMode = Mode;

            BackgroundPicture = new UIPictureWindow();
            BackgroundPicture.SetUp(0, 0, Content.Load<Texture2D>("TitleScreen\\Background"));

            MapsWindow = new UIGridFrameWindow();
            MapsWindow.CreateNoTitle(119, 61, 1280, 235, "");
            MapsWindow.SetVisible(true);

            WindowPicture = new UIPictureWindow();
            WindowPicture.SetUp(0, 0, Content.Load<Texture2D>("Wizard\\MapSelect\\Background"));
            MapsWindow.AddChild(WindowPicture);

            // Option starts at the first enum value and is increased once per loop pass, so tile i
            // loads the textures named after the i-th member. For example, tile 2 loads
            // WarehouseDark and WarehouseDarkSelected.
            Options_Map Option = Options_Map.WarehouseLit;
            ButtonScale_Maps[(int)Options_Map.WarehouseLit] = 0.75f;
            ButtonScale_Maps[(int)Options_Map.OutdoorDay] = 0.75f;
            ButtonScale_Maps[(int)Options_Map.WarehouseDark] = 0.75f;
            ButtonScale_Maps[(int)Options_Map.OutdoorNight] = 0.75f;
            int X = 0, Y = 0;
            for (int i = 0; i < MaxMaps; i++)
            {
                Buttons_Maps[i] = new UIPictureWindow();
                switch (i) {
                    // Two columns at X 273 and 774 and two rows at Y 207 and 424, which puts
                    // indices 0 and 1 on the top row and 2 and 3 on the bottom row.
                    case 0: X = 273; Y = 207; break;
                    case 1: X = 774; Y = 207; break;
                    case 2: X = 273; Y = 424; break;
                    case 3: X = 774; Y = 424; break;
                }
                Buttons_Maps[i].SetUp(X, Y, Content.Load<Texture2D>("Wizard\\MapSelect\\" + Option), 
                    Content.Load<Texture2D>("Wizard\\MapSelect\\" + Option + "Selected"));
                // A centered origin makes the 0.75-to-1.0 scale animation grow and shrink each
                // tile about its middle.
                Buttons_Maps[i].SetOriginToCenter();
                Buttons_Maps[i].Scale = ButtonScale_Maps[i];
                MapsWindow.AddChild(Buttons_Maps[i]);
                Option += 1;
            }


            // In trial mode tiles 0 and 3 get locked pictures, and the confirm handler in Update
            // refuses those same two indices.
            if (Guide.IsTrialMode)
            {
                Option = Options_Map.WarehouseLit;
                Buttons_Maps[0].SetPicture(Content.Load<Texture2D>("Wizard\\MapSelect\\Locked\\" + Option));
                Buttons_Maps[0].SetPicture2(Content.Load<Texture2D>("Wizard\\MapSelect\\Locked\\" + Option + "Selected"));
                Option = Options_Map.OutdoorNight;
                Buttons_Maps[3].SetPicture(Content.Load<Texture2D>("Wizard\\MapSelect\\Locked\\" + Option));
                Buttons_Maps[3].SetPicture2(Content.Load<Texture2D>("Wizard\\MapSelect\\Locked\\" + Option + "Selected"));
            }

            // Inverse of the mapping in UpdateLocation: Location 0→0, 1→2, 2→1, 3→3. Any other
            // Location leaves the tile at 0. For example, Location 1 opens with tile 2
            // (WarehouseDark) highlighted.
            switch (UISystem.TempWizardData.Location)
            {
                case 0: SelectedMapNumber = 0; break;
                case 1: SelectedMapNumber = 2; break;
                case 2: SelectedMapNumber = 1; break;
                case 3: SelectedMapNumber = 3; break;
            }

            // The grid and buttons start fully transparent, and Update raises their alpha while
            // FadingIn is set.
            MapsWindow.SetWindowAlpha(0.0f);
            FadingIn = true;

            Back = new UIPictureWindow();
            Back.SetUp(158, 600, Content.Load<Texture2D>("MessageBoxes\\ArrowButton32Back"));
            Back.SetCaption("Back to Select Game Mode", UIPictureWindow.CaptionTypes.Right, Fonts.Halloween22, Color.LightYellow);
            if (Mode == VenueSetupMode.RaceEnd) Back.SetVisible(false);
            Next = new UIPictureWindow();
            Next.SetUp(900, 600, Content.Load<Texture2D>("MessageBoxes\\ArrowButton32Start"));
            Next.SetCaption("Next", UIPictureWindow.CaptionTypes.Right, Fonts.Halloween22, Color.LightYellow);
            if (Mode == VenueSetupMode.RaceEnd) Next.SetCaption("Finished", UIPictureWindow.CaptionTypes.Right, Fonts.Halloween22, Color.LightYellow);

            Back.SetWindowAlpha(0.0f);
            Next.SetWindowAlpha(0.0f);


            // Runs before the first frame so tiles 0 and 3 show their normal pictures whenever
            // trial mode is off.
            UpdateButtonPositions();

            // The start message goes out first, then UpdateLocation reports the current location,
            // so a listener knows the venue before any input arrives.
            Callback(GUID, UIMessages.WizardVenueSelectionStarted, 0, 0);

            UpdateLocation();

            IsStartingHost = false;
            Command = VenueSetupCommands.None;
        }

        /// <summary>
        /// Despite the name, this only restores the unlocked pictures for tiles 0 and 3 when not in
        /// trial mode. Update calls it every frame, so if trial mode ends while the screen is open,
        /// those tiles switch to the normal pictures on the next frame.
        /// </summary>
        private void UpdateButtonPositions()
        {
            if (!Guide.IsTrialMode)
            {
                Options_Map Option = Options_Map.WarehouseLit;
                Buttons_Maps[0].SetPicture(Content.Load<Texture2D>("Wizard\\MapSelect\\" + Option));
                Buttons_Maps[0].SetPicture2(Content.Load<Texture2D>("Wizard\\MapSelect\\" + Option + "Selected"));
                Option = Options_Map.OutdoorNight;
                Buttons_Maps[3].SetPicture(Content.Load<Texture2D>("Wizard\\MapSelect\\" + Option));
                Buttons_Maps[3].SetPicture2(Content.Load<Texture2D>("Wizard\\MapSelect\\" + Option + "Selected"));
            }
        }

        public void DefaultMessageBoxHandler(Guid WindowGUID, UIMessages Message, int Data1, int Data2)
        {
            
        }

        /// <summary>
        /// On MB_OK, puts a purchase window at the front of the window list, reusing this picker's
        /// callback and controller. Every other message is ignored.
        /// </summary>
        public void UnlockMessageBoxHandler(Guid WindowGUID, UIMessages Message, int Data1, int Data2)
        {
            if (Message == UIMessages.MB_OK)
            {
                UIBuyMe BuyMe = new UIBuyMe(Callback, Controller);
                UISystem.Windows.Insert(0, BuyMe);
            }
        }

        /// <summary>
        /// Converts the tile index to a Location, swapping 1 and 2 (tile 1 → Location 2, tile 2 →
        /// Location 1), then reports the new Location as Data1. Called after every move and again
        /// on confirm.
        /// </summary>
        public void UpdateLocation()
        {
            switch (SelectedMapNumber) {
                case 0: UISystem.TempWizardData.Location = 0; break;
                case 1: UISystem.TempWizardData.Location = 2; break;
                case 2: UISystem.TempWizardData.Location = 1; break;
                case 3: UISystem.TempWizardData.Location = 3; break;
            }
            Callback(GUID, UIMessages.WizardLocationLevelChanged, UISystem.TempWizardData.Location, 0);
        }

        public override bool Update(float TimePassed)
        {
            // A sign-in change abandons the wizard. The front window is removed, content is
            // released and an exit to the title is requested. This is the only path that returns
            // false. The empty catches let the exit go ahead even if the list is empty or the
            // manager was already disposed.
            if (UISystem.SignInChanged)
            {
                try {UISystem.Windows.RemoveAt(0);} catch{}
                try {Content.Unload(); Content.Dispose();} catch{}
                Callback(GUID, UIMessages.ExitToTitleRequested, 0, 0);
                return false;
            }


            if (FadingIn)
            {
                // FadeTimer advances by TimePassed × FADE_SPEED and is clamped at 1, which ends
                // the fade-in.
                FadeTimer += TimePassed * UISystem.FADE_SPEED;
                if (FadeTimer >= 1.0f)
                {
                    FadeTimer = 1.0f;
                    FadingIn = false;
                }
            }
            if (FadingOut)
            {
                FadeTimer -= TimePassed * UISystem.FADE_SPEED;
                // When the fade-out reaches 0, the front window is removed (except in RaceEnd) and
                // the exit message is sent. The wizard is then stepped: cancel goes to step 2, a
                // public host to 11, anything else to 10. Content is unloaded last.
                if (FadeTimer <= 0.0f)
                {
                    FadeTimer = 0.0f;
                    FadingOut = false;
                    try {
                        if (SetupMode != VenueSetupMode.RaceEnd)
                        {
                            UISystem.Windows.RemoveAt(0);
                        }
                    }  catch{}
                    Callback(GUID, ExitMessage, 0, 0);
                    if (Canceled) UISystem.StepWizard(2);
                    else
                    {
                        if (SetupMode == VenueSetupMode.HostPublicGame) UISystem.StepWizard(11);
                        else UISystem.StepWizard(10);
                    }
                    
                    try{
                        Content.Unload();
                        Content.Dispose();
                    } catch {}
                    return true;
                }
            }

            // Only the grid and the two buttons follow the fade; the background picture is always
            // drawn at full strength.
            MapsWindow.SetWindowAlpha(FadeTimer);
            Next.SetWindowAlpha(FadeTimer);
            Back.SetWindowAlpha(FadeTimer);

            // Input is ignored while fading out, so a second press cannot restart the exit or
            // change the selection.
            if (FadingOut) return true;
            

            #region Update Inputs


            // ThumbstickTimer counts down to 0. The stick only moves the selection at 0 and then
            // resets the timer to ANALOG_FREQUENCY, so a held stick repeats at that interval.
            // D-pad presses skip the timer check.
            if (ThumbstickTimer > 0.0f)
            {
                ThumbstickTimer -= TimePassed;
                if (ThumbstickTimer < 0.0f) ThumbstickTimer = 0.0f;
            }

            if (UISystem.InputSystem.DPadDownPressed(Controller) || (ThumbstickTimer == 0.0f && UISystem.InputSystem.GetLeftStickYPosition(Controller) < -UISystem.ANALOG_DEADZONE))
            {
                // Down and up apply the same swap (0↔2, 1↔3): with only two rows, moving
                // vertically either way lands on the other row.
                switch (SelectedMapNumber)
                {
                    case 0: SelectedMapNumber = 2; break;
                    case 1: SelectedMapNumber = 3; break;
                    case 2: SelectedMapNumber = 0; break;
                    case 3: SelectedMapNumber = 1; break;
                }
                UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                UpdateLocation();
            }
            if (UISystem.InputSystem.DPadUpPressed(Controller) || (ThumbstickTimer == 0.0f && UISystem.InputSystem.GetLeftStickYPosition(Controller) > UISystem.ANALOG_DEADZONE))
            {
                switch (SelectedMapNumber)
                {
                    case 0: SelectedMapNumber = 2; break;
                    case 1: SelectedMapNumber = 3; break;
                    case 2: SelectedMapNumber = 0; break;
                    case 3: SelectedMapNumber = 1; break;
                }
                UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                UpdateLocation();
            }
            if (UISystem.InputSystem.DPadRightPressed(Controller) || (ThumbstickTimer == 0.0f && UISystem.InputSystem.GetLeftStickXPosition(Controller) > UISystem.ANALOG_DEADZONE))
            {
                // Right steps forward through the indices and wraps 3→0. Because the indices run
                // row by row, moving right from tile 1 (top-right) lands on tile 2 (bottom-left).
                switch (SelectedMapNumber)
                {
                    case 0: SelectedMapNumber = 1; break;
                    case 1: SelectedMapNumber = 2; break;
                    case 2: SelectedMapNumber = 3; break;
                    case 3: SelectedMapNumber = 0; break;
                }
                UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                UpdateLocation();
            }
            if (UISystem.InputSystem.DPadLeftPressed(Controller) || (ThumbstickTimer == 0.0f && UISystem.InputSystem.GetLeftStickXPosition(Controller) < -UISystem.ANALOG_DEADZONE))
            {
                // Left steps backward and wraps 0→3, the reverse of the right-move order.
                switch (SelectedMapNumber)
                {
                    case 0: SelectedMapNumber = 3; break;
                    case 1: SelectedMapNumber = 0; break;
                    case 2: SelectedMapNumber = 1; break;
                    case 3: SelectedMapNumber = 2; break;
                }
                UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                UpdateLocation();
            }

            // The selected tile grows by TimePassed each frame up to 1.0 and then shows its second
            // image; every other tile shrinks back to 0.75 and shows its first image. Going from
            // 0.75 to 1.0 takes 0.25 of summed TimePassed. The image only switches once the limit
            // is reached.
            for (int i = 0; i < MaxMaps; i++)
            {
                if (i == SelectedMapNumber)
                {
                    if (ButtonScale_Maps[i] < 1.0f)
                    {
                        ButtonScale_Maps[i] += TimePassed;
                        if (ButtonScale_Maps[i] >= 1.0f)
                        {
                            ButtonScale_Maps[i] = 1.0f;
                            Buttons_Maps[i].ShowSecondImage = true;
                        }
                    }
                }
                else
                {
                    if (ButtonScale_Maps[i] > 0.75f)
                    {
                        ButtonScale_Maps[i] -= TimePassed;
                        if (ButtonScale_Maps[i] <= 0.75f)
                        {
                            ButtonScale_Maps[i] = 0.75f;
                            Buttons_Maps[i].ShowSecondImage = false;
                        }
                    }
                }
                Buttons_Maps[i].Scale = ButtonScale_Maps[i];
                Buttons_Maps[i].ScaleX = ButtonScale_Maps[i];
                Buttons_Maps[i].ScaleY = ButtonScale_Maps[i];
            }

            // Back or B cancels in every mode except RaceEnd. Setting Canceled makes the finished
            // fade-out step the wizard back to 2. FadeTimer is forced to 1 so the fade-out runs
            // its full length even if the fade-in had not finished.
            if (UISystem.InputSystem.BackPressed(Controller) || UISystem.InputSystem.BPressed(Controller))
            {
                if (SetupMode != VenueSetupMode.RaceEnd)
                {
                    UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
                    FadeTimer = 1.0f;
                    FadingOut = true;
                    ExitMessage = UIMessages.WizardVenueSelectionFinished;
                    Canceled = true;
                }
            }

            if (UISystem.InputSystem.StartPressed(Controller) || UISystem.InputSystem.APressed(Controller))
            {
                // In trial mode, tiles 0 and 3 are refused: a beep plays, a message box is put in
                // front, and the method returns before anything is saved.
                if (Guide.IsTrialMode)
                {
                    if (SelectedMapNumber == 0 || SelectedMapNumber == 3)
                    {
                        UISystem.SoundSystem.PlaySound((int)Sounds.BadBeeps);
                        UIMessageBox Box = new UIMessageBox("Trial Mode", "You must select a map that is unlocked.", "Unlock", "Cancel", UnlockMessageBoxHandler);
                        UISystem.Windows.Insert(0, Box);
                        return true;
                    }
                }

                // Called again so Location matches the highlighted tile before it is read below.
                UpdateLocation();

                // Locations 1 and 3, which are tiles 2 (WarehouseDark) and 3 (OutdoorNight),
                // switch the game to night.
                if ((UISystem.TempWizardData.Location == 1) || (UISystem.TempWizardData.Location == 3))
                {
                    UISystem.SetToNight(true);
                }
                else
                {
                    UISystem.SetToNight(false);
                }

                // GameMap stores the Location value and is saved at once, while LocationType gets
                // the tile index cast to Options_GameType.
                UISystem.CurrentPlayerData.GameMap = UISystem.TempWizardData.Location;
                UISystem.SavePlayerData();
                UISystem.LocationType = (Options_GameType)SelectedMapNumber;

                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
                // At the end of a race there is no fade-out or wizard step. Content is released
                // right away, and a picker that stands in the window list leaves it.
                if (SetupMode == VenueSetupMode.RaceEnd)
                {
                    try
                    {
                        Content.Unload();
                        Content.Dispose();
                    }  catch{}
                    // Race-end confirm clears Command and the score card's ChangeOptions, removes
                    // this exact window by reference, and resets the controllers.
                    Command = VenueSetupCommands.None;
                    UIScoreCard.ChangeOptions = null;
                    UISystem.Windows.Remove(this);
                    UISystem.InputSystem.ResetControllers();
                    return true;
                }
                // In the other modes the exit itself happens when the fade-out finishes in the
                // FadingOut block above.
                FadeTimer = 1.0f;
                FadingOut = true;
                ExitMessage = UIMessages.WizardVenueSelectionFinished;
            }
            

            #endregion



            // Repeated every frame so the tile pictures follow the current trial state.
            UpdateButtonPositions();

            return true;
        }

        public override void Draw(float TimePassed)
        {
            // The background is drawn first, then the grid, Next and Back on top. The catch lets
            // End always run, so Begin is never left without a matching End.
            UISystem.DrawBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);

            try{
                BackgroundPicture.Draw(UISystem.DrawBatch);
                MapsWindow.Draw(UISystem.DrawBatch);
                Next.Draw(UISystem.DrawBatch);
                Back.Draw(UISystem.DrawBatch);
            }  catch{}

            UISystem.DrawBatch.End();
        }

    }
}
