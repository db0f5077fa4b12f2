/*
 * Runs the game-type step of a setup wizard: four picture buttons laid out two by two for
 * free-for-all or team play with 8 or 16 players, shown inside a frame with Back and Start
 * captions below. The constructor loads assets through its own ContentManager, restores the last
 * choice from UISystem.TempWizardData and starts a fade-in. Each Update handles, in this order, a
 * sign-in change, a pending host request, the fades, moves of the selection by D-pad or stick,
 * button scale animation, and then Back/B or Start/A. Every change of selection goes through
 * UpdateLocation, which writes GameType and notifies the handler. Leaving removes the front
 * window, reports through Callback, may step the wizard and unloads the content.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace UILibrary
{
    public class UIWizardGameOptions : UIWindow
    {
        public enum VenueSetupMode
        {
            SinglePlayer,
            HostPublicGame,
            HostPrivateGame,
            RaceEnd
        }

        public enum VenueSetupCommands
        {
            None,
            HostSuccess,
            HostFail,
        }

        public enum MultiplayerCommands
        {
            None,
            QuickMatchSuccess,
            QuickMatchFail,
            HostSuccess,
            HostFail,
            JoinClose,
            JoinFailed,
            JoinSuccess,
            TriggerQuickMatch,
        }


        /// <summary>
        /// Static, so code outside this window can report the host result; Update polls it only
        /// while IsStartingHost is set and puts it back to None after acting on it.
        /// </summary>
        public static VenueSetupCommands Command = VenueSetupCommands.None;

        enum Options_GameType
        {
            FFA8,
            FFA16,
            Team8,
            Team16,
        }

		/// <summary>
		/// Static, so each new wizard replaces it; it is unloaded and disposed on every path that
		/// closes this window.
		/// </summary>
		internal static ContentManager Content = null;
        UIGridFrameWindow GameTypesWindow = null;
        UIPictureWindow BackgroundPicture = null;
        UIPictureWindow WindowPicture = null;
		UIPictureWindow Back = null;
		UIPictureWindow Next = null;

        bool Canceled = false;

        /// <summary>
        /// Number of game-type buttons; the 2x2 navigation in Update also assumes exactly these
        /// four indices.
        /// </summary>
        int MaxGameTypes = 4;
        // index of the currently selected game type
        int SelectedGameType = 0;  // the selected menu item
        UIPictureWindow[] Buttons_GameTypes = new UIPictureWindow[4];
        float[] ButtonScale_GameTypes = new float[7];

        PlayerIndex Controller = PlayerIndex.One;

        /// <summary>
        /// Sent through Callback when the window closes; Back/B and single-player Start set it
        /// before the fade-out begins.
        /// </summary>
        UIMessages ExitMessage = UIMessages.None;

        VenueSetupMode SetupMode = VenueSetupMode.SinglePlayer;
        /// <summary>
        /// True from a host request until HostSuccess closes the window or HostFail clears it;
        /// while it is true, Update checks only Command.
        /// </summary>
        public bool IsStartingHost = false;

		public UIWizardGameOptions(UIMessageHandler Handler, PlayerIndex ActiveController, ContentManager cm, VenueSetupMode Mode)
        {
            Callback = Handler;
            Controller = ActiveController;

			// A separate manager on the caller's services, so Unload here frees only the assets
			// this window loaded, not those held by cm.
			Content = new ContentManager(cm.ServiceProvider);
			Content.RootDirectory = "Content\\UILibrary";

            SetupMode = Mode;

			BackgroundPicture = new UIPictureWindow();
			BackgroundPicture.SetUp(0, 0, Content.Load<Texture2D>("TitleScreen\\Background"));

            GameTypesWindow = new UIGridFrameWindow();
            // An empty grid name leaves BackgroundGrid null, so the frame skips RenderBackground
            // and draws no tiled grid; WindowPicture is added to it as a child instead.
            GameTypesWindow.CreateNoTitle(119, 61, 1280, 235, "");
            GameTypesWindow.SetVisible(true);
			
			WindowPicture = new UIPictureWindow();
			WindowPicture.SetUp(0, 0, Content.Load<Texture2D>("GameOptions\\Background"));
			GameTypesWindow.AddChild(WindowPicture);

			Options_GameType MyGameType = Options_GameType.FFA8;

            // Every button starts at the resting scale 0.75; Update grows the selected one to 1.0.
            ButtonScale_GameTypes[0] = 0.75f;
            ButtonScale_GameTypes[1] = 0.75f;
            ButtonScale_GameTypes[2] = 0.75f;
            ButtonScale_GameTypes[3] = 0.75f;

            int X = 0;
            int Y = 0;
            for (int Loop = 0; Loop < MaxGameTypes; Loop++)
            {
				Buttons_GameTypes[Loop] = new UIPictureWindow();

				// The positions form two rows: 0 top left, 1 top right, 2 bottom left, 3 bottom
				// right; the direction cases in Update follow this layout.
				switch (Loop)
				{
				case 0:
					X = 273; Y = 207;
					break;

				case 1:
					X = 774; Y = 207;
					break;

				case 2:
					X = 273; Y = 424;
					break;

				case 3:
					X = 774; Y = 424;
					break;
				}

				// MyGameType advances with Loop, so button i loads the textures named after enum
				// value i; for example Loop 2 loads "GameOptions\\Team8" and
				// "GameOptions\\Team8Selected".
				Buttons_GameTypes[Loop].SetUp(X, Y, Content.Load<Texture2D>("GameOptions\\" + MyGameType.ToString()), Content.Load<Texture2D>("GameOptions\\" + MyGameType.ToString() + "Selected"));
				Buttons_GameTypes[Loop].SetOriginToCenter();
				Buttons_GameTypes[Loop].Scale = ButtonScale_GameTypes[Loop];

				GameTypesWindow.AddChild(Buttons_GameTypes[Loop]);

				MyGameType += 1;
            }

            // select the game type stored in the TempWizardData
            switch (UISystem.TempWizardData.GameType)
            {
			case 0:
				SelectedGameType = 0;
				break;

			case 1:
				SelectedGameType = 1;
				break;

			case 2:
				SelectedGameType = 2;
				break;

			case 3:
				SelectedGameType = 3;
				break;
            }

            // Starts fully transparent; Update raises FadeTimer toward 1 and applies it to the
            // frame, Back and Next.
            GameTypesWindow.SetWindowAlpha(0);
            FadingIn = true;

			Back = new UIPictureWindow();
			Back.SetUp(158, 600, Content.Load<Texture2D>("MessageBoxes\\ArrowButton32Back"));
			Back.SetCaption("Back to Select Map", UIPictureWindow.CaptionTypes.Right, Fonts.Halloween22, Color.LightYellow);
			// At race end the Back caption is hidden, and Update ignores Back/B in this mode.
			if (Mode == VenueSetupMode.RaceEnd)
				Back.SetVisible(false);

			Next = new UIPictureWindow();
			Next.SetUp(900, 600, Content.Load<Texture2D>("MessageBoxes\\ArrowButton32Start"));
			Next.SetCaption("Next", UIPictureWindow.CaptionTypes.Right, Fonts.Halloween22, Color.LightYellow);
			Next.SetCaption("Start Game", UIPictureWindow.CaptionTypes.Right, Fonts.Halloween22, Color.LightYellow);
            Back.SetWindowAlpha(0);
            Next.SetWindowAlpha(0);

            UpdateButtonPositions();
            // UpdateLocation below writes GameType back from SelectedGameType. It therefore has
            // to run after SelectedGameType has been restored from TempWizardData.
            Callback(GUID, UIMessages.WizardVenueSelectionStarted, 0, 0);
            UpdateLocation();
            // Command is static and shared, so host state left by an earlier instance is cleared
            // here.
            IsStartingHost = false;
            Command = VenueSetupCommands.None;

            // Repeats the switch above without its range check. A GameType outside 0-3 would later
            // index past the end of Buttons_GameTypes during the pulsing loop.
            SelectedGameType = UISystem.TempWizardData.GameType;
        }

        void UpdateButtonPositions()
        {
        }

		public void DefaultMessageBoxHandler(Guid WindowGUID, UIMessages Message, int Data1, int Data2)
		{
		}

        /// <summary>
        /// Keeps TempWizardData.GameType and SelectedGameType the same and tells the handler which
        /// of the four types is now chosen.
        /// </summary>
        public void UpdateLocation()
        {
            // A SelectedGameType outside 0 to 3 matches no case, so neither GameType nor the
            // handler is touched.
            switch (SelectedGameType)
            {
            case 0:
                UISystem.TempWizardData.GameType = 0;
                Callback(GUID, UIMessages.FreeForAll8PlayersSelected, 0, 0);
                break;

            case 1:
                UISystem.TempWizardData.GameType = 1;
                Callback(GUID, UIMessages.FreeForAll16PlayersSelected, 0, 0);
                break;

            case 2:
                UISystem.TempWizardData.GameType = 2;
                Callback(GUID, UIMessages.Team8PlayersSelected, 0, 0);
                break;

            case 3:
                UISystem.TempWizardData.GameType = 3;
                Callback(GUID, UIMessages.Team16PlayersSelected, 0, 0);
                break;
            }
        }

        public override bool Update(float TimePassed)
        {
            // A sign-in change abandons the wizard. The try blocks let the exit continue if the
            // window list is empty or the content is already disposed.
            if (UISystem.SignInChanged == true)
            {
                try
                {
                    UISystem.Windows.RemoveAt(0);
                }
                catch
                {
                }
                try
                {
                    Content.Unload();
                    Content.Dispose();
                }
                catch
                {
                }
                Callback(GUID, UIMessages.ExitToTitleRequested, 0, 0);

                return false;
            }

            // While a host request is pending, fades, navigation and button animation are all
            // frozen.
            if (IsStartingHost)
            {
                if (Command == VenueSetupCommands.HostSuccess)
                {
                    Command = VenueSetupCommands.None;
                    // Removes the entry at index 0 of UISystem.Windows, which this code treats as
                    // this window, and reports ExitMessage before unloading content.
                    UISystem.Windows.RemoveAt(0);
                    Callback(GUID, ExitMessage, 0, 0);

                    try
                    {
                        Content.Unload();
                        Content.Dispose();
                    }
                    catch
                    {
                    }
                    return true;
                }
                else if (Command == VenueSetupCommands.HostFail)
				{
					Command = VenueSetupCommands.None;
                    IsStartingHost = false;
                    // The box is inserted at index 0, in front of this window; with IsStartingHost
                    // cleared, the next Update resumes normal input here.
                    UIMessageBox MB = new UIMessageBox("Host Game:", "An online session could not be started.", "", "Cancel", DefaultMessageBoxHandler);
                    UISystem.Windows.Insert(0, MB);
                }
                return true;
            }

			if (FadingIn)
			{
				// The fade lasts 1 / FADE_SPEED seconds; at a rate of 2 per second with 0.1-second
				// frames it takes 5 updates.
				FadeTimer += TimePassed * UISystem.FADE_SPEED;
				if (FadeTimer >= 1.0f)
				{
					FadeTimer = 1.0f;
					FadingIn = false;
				}
			}
			if (FadingOut)
			{
				// Counts down from 1, and the window closes only when the count reaches 0, so the
				// exit steps below run once.
				FadeTimer -= TimePassed * UISystem.FADE_SPEED;
				if (FadeTimer <= 0.0f)
				{
					FadeTimer = 0.0f;
					FadingOut = false;
					// close this menu
					UISystem.Windows.RemoveAt(0);
					// notify the system that the menu has been closed
					Callback(GUID, ExitMessage, 0, 0);
					// Cancelling goes back to the venue step, 5 when hosting and 3 otherwise.
					// Finishing moves on to step 4 only in single player.
					if (Canceled == true)
					{
						UISystem.StepWizard(SetupMode == VenueSetupMode.HostPublicGame ? 5 : 3);
					}
					else
					{
						if (SetupMode == VenueSetupMode.SinglePlayer)
						{
							UISystem.StepWizard(4);	// finish the wizard
						}
					}
                    
                    try
                    {
                        Content.Unload();
                        Content.Dispose();
                    }
                    catch
                    {
                    }
					return true;
				}
			}

			// Applied on every frame, also after the fades end, so the three windows keep the last
			// FadeTimer value.
			GameTypesWindow.SetWindowAlpha(FadeTimer);
			Next.SetWindowAlpha(FadeTimer);
			Back.SetWindowAlpha(FadeTimer);

			// No input is read during fade-out, so the choice cannot change and Back or Start
			// cannot fire a second time.
			if (FadingOut)
				return true;

			// The stick moves the selection only when this timer is exactly 0, so a held stick
			// repeats once every ANALOG_FREQUENCY seconds; D-pad presses ignore the timer.
			if (ThumbstickTimer > 0.0f)
			{
				ThumbstickTimer -= TimePassed;
				if (ThumbstickTimer < 0.0f)
					ThumbstickTimer = 0.0f;
			}

            // Down and up both swap rows in the same column, 0 with 2 and 1 with 3, because there
            // are only two rows.
            if ((UISystem.InputSystem.DPadDownPressed(Controller) || ((ThumbstickTimer == 0.0f) && (UISystem.InputSystem.GetLeftStickYPosition(Controller) < -UISystem.ANALOG_DEADZONE))))
            {
                switch (SelectedGameType)
                {
                case 0:
                    SelectedGameType = 2;
                    break;

                case 1:
                    SelectedGameType = 3;
                    break;

				case 2:
					SelectedGameType = 0;
					break;

				case 3:
					SelectedGameType = 1;
					break;
                }
                UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                // Setting the timer here also blocks stick input for the directions checked later
                // in the same frame.
                ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                UpdateLocation();
            }
            if ((UISystem.InputSystem.DPadUpPressed(Controller) || ((ThumbstickTimer == 0.0f) && (UISystem.InputSystem.GetLeftStickYPosition(Controller) > UISystem.ANALOG_DEADZONE))))
            {
                switch (SelectedGameType)
                {
                case 0:
                    SelectedGameType = 2;
                    break;

                case 1:
                    SelectedGameType = 3;
                    break;

				case 2:
					SelectedGameType = 0;
					break;

				case 3:
					SelectedGameType = 1;
					break;
				}
                UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                UpdateLocation();
            }
            // Right steps through 0, 1, 2, 3 and wraps to 0, so from the top-right button it moves
            // on to the bottom-left one.
            if ((UISystem.InputSystem.DPadRightPressed(Controller) || ((ThumbstickTimer == 0.0f) && (UISystem.InputSystem.GetLeftStickXPosition(Controller) > UISystem.ANALOG_DEADZONE))))
            {
                switch (SelectedGameType)
                {
                case 0:
                    SelectedGameType = 1;
                    break;

                case 1:
                    SelectedGameType = 2;
                    break;

				case 2:
					SelectedGameType = 3;
					break;

				case 3:
					SelectedGameType = 0;
					break;
				}
				UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                UpdateLocation();
            }
            // Left runs the same order backwards: 3, 2, 1, 0, then back to 3.
            if ((UISystem.InputSystem.DPadLeftPressed(Controller) || ((ThumbstickTimer == 0.0f) && (UISystem.InputSystem.GetLeftStickXPosition(Controller) < -UISystem.ANALOG_DEADZONE))))
            {
                switch (SelectedGameType)
                {
                case 0:
                    SelectedGameType = 3;
                    break;

                case 1:
                    SelectedGameType = 0;
                    break;

				case 2:
					SelectedGameType = 1;
					break;

				case 3:
					SelectedGameType = 2;
					break;
				}
				UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                UpdateLocation();
            }

            // do the pulsing of the picture buttons
            for (int Loop = 0; Loop < MaxGameTypes; Loop++)
            {
                // The selected button grows by TimePassed per second from 0.75 to 1.0, taking 0.25
                // s; with 0.1-second frames it goes 0.85, 0.95, then is clamped at 1.0 and
                // switches to its second ("Selected") image.
                if (Loop == SelectedGameType)
                {
                    // pulsing
                    if (ButtonScale_GameTypes[Loop] < 1.0f)
                    {
                        ButtonScale_GameTypes[Loop] += (TimePassed);
                        if (ButtonScale_GameTypes[Loop] >= 1.0f)
                        {
                            ButtonScale_GameTypes[Loop] = 1.0f;
                            Buttons_GameTypes[Loop].ShowSecondImage = true;
                        }
                    }
                }
                else
                {
                    // shrinking
                    if (ButtonScale_GameTypes[Loop] > 0.75f)
                    {
                        // Unselected buttons shrink at the same rate and switch back to the first
                        // image only once they are back at 0.75.
                        ButtonScale_GameTypes[Loop] -= (TimePassed);
                        if (ButtonScale_GameTypes[Loop] <= 0.75f)
                        {
                            ButtonScale_GameTypes[Loop] = 0.75f;
                            Buttons_GameTypes[Loop].ShowSecondImage = false;
                        }
                    }
                }
                Buttons_GameTypes[Loop].Scale = ButtonScale_GameTypes[Loop];
                Buttons_GameTypes[Loop].ScaleX = ButtonScale_GameTypes[Loop];
                Buttons_GameTypes[Loop].ScaleY = ButtonScale_GameTypes[Loop];
            }

            // Back/B cancels: the window fades out from full, and Canceled makes the close step
            // the wizard backward. Ignored at race end.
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
                // Syncs GameType before it is copied and saved, so the stored value matches the
                // highlighted button.
                UpdateLocation();
                UISystem.CurrentPlayerData.GameType = UISystem.TempWizardData.GameType;
				UISystem.SavePlayerData();
                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);

                if (SetupMode == VenueSetupMode.HostPublicGame)
                {
                    // The host request carries SelectedGameType as Data1; returning here leaves
                    // later updates waiting on Command.
                    Callback(GUID, UIMessages.StartHostPublic, SelectedGameType, 0);
                    IsStartingHost = true;
                    Command = VenueSetupCommands.None;
                    return true;
                }
                else if (SetupMode == VenueSetupMode.HostPrivateGame)
                {
                    Callback(GUID, UIMessages.StartHostPrivate, SelectedGameType, 0);
                    IsStartingHost = true;
                    Command = VenueSetupCommands.None;
                    return true;
                }
                else if (SetupMode == VenueSetupMode.RaceEnd)
                {
                    // At race end, Start neither fades nor closes the window; it saves the choice
                    // and calls ResetControllers.
                    Command = VenueSetupCommands.None;
					UISystem.InputSystem.ResetControllers();
                    return true;
                }
                
                // start game
                FadeTimer = 1.0f;
                // In single player the window fades out, and WizardGameModeSelectionFinished is
                // sent once the fade reaches 0.
                FadingOut = true;
                ExitMessage = UIMessages.WizardGameModeSelectionFinished;
            }

            UpdateButtonPositions();

			return true;
		}

		public override void Draw(float TimePassed)
		{
			// End sits outside the try, so an exception while drawing still closes the batch and
			// the next Begin can run.
			UISystem.DrawBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            try
            {
				BackgroundPicture.Draw(UISystem.DrawBatch);
				
				GameTypesWindow.Draw(UISystem.DrawBatch);
				Next.Draw(UISystem.DrawBatch);
				Back.Draw(UISystem.DrawBatch);
            }
            catch
            {
            }
            UISystem.DrawBatch.End();
		}
    }
}
