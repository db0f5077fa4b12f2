/*
 * Runs the in-game pause menu. The constructor builds a background picture window, six option
 * buttons in two columns of three and a selection marker as its children, then starts a fade-in.
 * Each frame, Update waits for Start to be released, advances the fade, moves the highlight from
 * the D-pad or left stick, and on A or Start opens the chosen sub-window by inserting it at index
 * 0 of UISystem.Windows. Closing goes through a fade-out: B/Back starts it directly, while Exit
 * Game and Restart start it only when their confirmation box reports MB_OK to
 * QuitMessageBoxHandler. When the fade reaches zero the menu removes itself, saves player data and
 * reports ExitMessage to the caller's handler.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace UILibrary
{
    /// <summary>
    /// This class shows the pause menu and allows the user to select different options
    /// 
    /// Pause Menu Closed
    /// </summary>
    public class UIPauseMenu : UIWindow
    {
        //Local variables
        private UIPictureWindow Background = null;
        /// <summary>
        /// Small picture placed 56 pixels left of the highlighted button on each Update; like the
        /// buttons it is a child of Background, so both share its coordinates.
        /// </summary>
        private UIPictureWindow Marker = null;

        /// <summary>
        /// Number of buttons actually built and navigated; the loops, the Down/Up wrap-around (5
        /// back to 0, 0 to 5) and the column arithmetic all assume six buttons, indices 0-2 in the
        /// left column and 3-5 in the right.
        /// </summary>
        private const int MAX_BUTTONS = 6;

        /// <summary>
        /// Index of the highlighted button, 0 to MAX_BUTTONS - 1, compared directly against Options
        /// values when A or Start is pressed.
        /// </summary>
        private int SelectedButton = 0;
        /// <summary>
        /// Only written by DoButtonScroll, which copies SelectedButton into it; the constructor's
        /// loop runs until the two match.
        /// </summary>
        private int OnButton = 0;

        //Buttons for each feature
        private UIPictureWindow[] Buttons = new UIPictureWindow[7];
        /// <summary>
        /// Order matters: each value's number is its button index, which fixes its grid position,
        /// and its name plus the folder gives the texture names, e.g. Restart loads
        /// PauseMenu\Restart and PauseMenu\RestartSelected.
        /// </summary>
        private enum Options
        {
            Tell,
            Ranks,
            Options,
            Help,
            Restart,
            ExitGame
        };

        //Controller that shows the pause menu
        private PlayerIndex Controller = PlayerIndex.One;

        //Last exit message sent
        private UIMessages ExitMessage = UIMessages.None;

        //force user to release the start button
        private bool FirstTimeThrough = true;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Handler"></param>
        /// <param name="ActiveController"></param>
        public UIPauseMenu(UIMessageHandler Handler, PlayerIndex ActiveController)
        {
            Callback = Handler;
            Controller = ActiveController;
            // Records this pad as the UI system's active controller; every input read in Update is
            // also limited to this Controller.
            UISystem.ActiveController = ActiveController;

            //Background menu
            Background = new UIPictureWindow();
            // Background sits at 0,0 and everything else is added to it as a child, so Draw only
            // draws this one window directly.
            Background.SetUp(0, 0, "PauseMenu\\PauseMenu");
            Background.SetVisible(true);

            //Setup buttons
            Options CurrentOption = Options.Tell;
            string ButtonPath = "PauseMenu\\";
            // Lays out indices 0-2 at X 180 and 3-5 at X 710, with rows at Y 216, 296 and 386;
            // e.g. i = 4 (Restart) lands at 710, 296.
            for (int i = 0; i < MAX_BUTTONS; i++)
            {
                //Menu location
                int MenuX = 180;
                if (i > 2) MenuX = 710;
                int MenuY = 216;
                if (i == 1 || i == 4) MenuY = 296;
                if (i == 2 || i == 5) MenuY = 386;

                ButtonPath = "PauseMenu\\";
                // Tell, Ranks, Options and Help (indices 0-3) reuse title-screen art, while
                // Restart and ExitGame load from the PauseMenu folder.
                if (i < 4) ButtonPath = "TitleScreen\\"; //Use the settings from the title screen for the first four buttons

                Buttons[i] = new UIPictureWindow();
                // The second texture is the highlighted version, shown when Update sets
                // ShowSecondImage on the selected button.
                Buttons[i].SetUp(MenuX, MenuY, UISystem.Content.Load<Texture2D>(ButtonPath + CurrentOption.ToString()), UISystem.Content.Load<Texture2D>(ButtonPath + CurrentOption.ToString() + "Selected"));
                Background.AddChild(Buttons[i]);

                // Steps to the next enum value so the texture names follow the button index.
                CurrentOption += 1;
            }

            //If trial mode, switch gamers icon to buy me
            if (Guide.IsTrialMode == true)
            {
                // In trial mode the Ranks slot shows the buy art instead, and pressing it opens
                // UIBuyMe rather than the rankings.
                Buttons[(int)Options.Ranks].SetPicture(UISystem.Content.Load<Texture2D>("TitleScreen\\Buy"));
                Buttons[(int)Options.Ranks].SetPicture2(UISystem.Content.Load<Texture2D>("TitleScreen\\BuySelected"));
            }

            //Selection marker
            Marker = new UIPictureWindow();
            // The marker starts at 0,0 and gets its real place the first time Update gets past the
            // start-release wait.
            Marker.SetUp(0, 0, UISystem.Content.Load<Texture2D>("TitleScreen\\Marker"));
            Background.AddChild(Marker);

            //Update button positions
            UpdateButtonPositions();
            // Starts the highlight on Exit Game; the loop below calls DoButtonScroll once, which
            // copies SelectedButton into OnButton, so both end at ExitGame (5).
            SelectedButton = (int)Options.ExitGame;
            OnButton = (int)Options.Tell;

            //Do a scroll effect
            while (SelectedButton != OnButton)
            {
                DoButtonScroll(0);
            }

            //Fade window in
            Background.SetWindowAlpha(0);
            // While FadingIn is set, Update raises FadeTimer toward 1; input is still read during
            // the fade-in, and only the fade-out blocks it.
            FadingIn = true;
            FadingOut = false;
            DimBefore = false;

            UISystem.InputSystem.ResetControllers();
        }

        /// <summary>
        /// Ignores TimePassed and snaps OnButton to SelectedButton in one step, so the
        /// constructor's scroll loop ends after a single pass.
        /// </summary>
        private void DoButtonScroll(float TimePassed)
        {
            //Update who's onscreen
            OnButton = SelectedButton;
        }

        /// <summary>
        /// Runs at the end of every full Update as well as in the constructor, so once
        /// Guide.IsTrialMode turns false the Ranks button swaps from the buy art to the rankings
        /// art while the menu is open.
        /// </summary>
        private void UpdateButtonPositions()
        {
            //See if trial mode
            if (Guide.IsTrialMode == false)
            {
                Buttons[(int)Options.Ranks].SetPicture(UISystem.Content.Load<Texture2D>("TitleScreen\\Ranks"));
                Buttons[(int)Options.Ranks].SetPicture2(UISystem.Content.Load<Texture2D>("TitleScreen\\RanksSelected"));
            }
        }

        /// <summary>
        /// Used by the Exit Game and Restart confirmation boxes: only MB_OK starts the fade-out,
        /// and the message sent when it ends is the ExitMessage stored when that box was opened;
        /// any other answer leaves the menu open.
        /// </summary>
        public void QuitMessageBoxHandler(Guid WindowGUID, UIMessages Message, int Data1, int Data2)
        {
            if (Message == UIMessages.MB_OK)
            {
                FadeTimer = 1.0f;
                FadingOut = true;
            }
        }

        /// <summary>
        /// Handler for boxes whose answer needs no action here; it ignores every message.
        /// </summary>
        public void DefaultMessageBoxHandler(Guid WindowGUID, UIMessages Message, int Data1, int Data2)
        {
        }

        /// <summary>
        /// Update window
        /// </summary>
        /// <param name="TimePassed"></param>
        public override bool Update(float TimePassed)
        {
            //See if this is the first time through
            if (FirstTimeThrough == true)
            {
                // While Start is still held, nothing else runs, so that press is not also read as
                // A/Start below and does not trigger the highlighted option.
                if (UISystem.InputSystem.IsStartPressed(Controller) == false) FirstTimeThrough = false;
                return true;
            }

            //Fading window
            if (FadingIn == true)
            {
                // Clamps at 1 and clears FadingIn; the input code below still runs on these
                // frames.
                FadeTimer += (TimePassed * UISystem.FADE_SPEED);
                if (FadeTimer >= 1)
                {
                    FadeTimer = 1;
                    FadingIn = false;
                }
                Background.SetWindowAlpha(FadeTimer);
            }
            if (FadingOut == true)
            {
                // While fading out, Update returns before any input is read, so no second
                // selection can start.
                FadeTimer -= (TimePassed * UISystem.FADE_SPEED);
                if (FadeTimer <= 0)
                {
                    FadeTimer = 0;
                    FadingOut = false;
                    // Removes whatever window is first in UISystem.Windows, which is expected to
                    // be this menu by the time the fade ends.
                    UISystem.Windows.RemoveAt(0);
                    // Player data is saved before the callback, so the caller handles
                    // PauseMenuClosed, ExitToTitleRequested or RestartLevelRequested after the
                    // save.
                    UISystem.SavePlayerData();
                    Callback(GUID, ExitMessage, 0, 0);
                }
                Background.SetWindowAlpha(FadeTimer);
                return true;
            }

            //Move button highlight
            if (UISystem.InputSystem.DPadRightPressed(Controller) == true)
            {
                // Right and Left both toggle between the two columns on the same row, because each
                // column holds three buttons: 1 becomes 4 and 4 becomes 1.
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
            if (UISystem.InputSystem.DPadLeftPressed(Controller) == true)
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
            if (UISystem.InputSystem.DPadDownPressed(Controller) == true)
            {
                // Down walks the indices in order, so from the bottom of the left column (2) it
                // moves to the top of the right (3), and from 5 it wraps to 0.
                if (SelectedButton < MAX_BUTTONS - 1)
                {
                    SelectedButton++;
                    UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                }
                else
                {
                    SelectedButton = 0;
                    UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                }
            }
            if (UISystem.InputSystem.DPadUpPressed(Controller) == true)
            {
                // Up is the reverse: 3 goes to 2 and 0 wraps to 5.
                if (SelectedButton > 0)
                {
                    SelectedButton--;
                    UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                }
                else
                {
                    SelectedButton = MAX_BUTTONS - 1;
                    UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                }
            }

            //Check for thumbstick movement
            if (ThumbstickTimer > 0)
            {
                // Counts down the repeat delay set after each stick move, clamped at 0 so the
                // equality check below can fire.
                ThumbstickTimer -= TimePassed;
                if (ThumbstickTimer < 0) ThumbstickTimer = 0;
            }

            //Check for scroll
            if (ThumbstickTimer == 0)
            {
                // The stick repeats the D-pad moves at most once per ANALOG_FREQUENCY; the X and Y
                // checks are independent, so a diagonal push can change column and row in the same
                // frame.
                if (UISystem.InputSystem.GetLeftStickXPosition(Controller) > UISystem.ANALOG_DEADZONE)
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
                if (UISystem.InputSystem.GetLeftStickXPosition(Controller) < -UISystem.ANALOG_DEADZONE)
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
                // A negative Y means the stick is pushed down, matching D-pad Down.
                if (UISystem.InputSystem.GetLeftStickYPosition(Controller) < -UISystem.ANALOG_DEADZONE)
                {
                    if (SelectedButton < MAX_BUTTONS - 1)
                    {
                        SelectedButton++;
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
                if (UISystem.InputSystem.GetLeftStickYPosition(Controller) > UISystem.ANALOG_DEADZONE)
                {
                    if (SelectedButton > 0)
                    {
                        SelectedButton--;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                        ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                    }
                    else
                    {
                        SelectedButton = MAX_BUTTONS - 1;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                        ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                    }
                }
            }

            //Turn off both images
            for (int i = 0; i < MAX_BUTTONS; i++)
            {
                // Clears every highlight before setting the selected one, so exactly one button
                // shows its selected image.
                Buttons[i].ShowSecondImage = false;
            }

            //Turn on selected
            Buttons[SelectedButton].ShowSecondImage = true;
            // The marker sits 56 pixels left of the selected button at the same Y.
            Marker.SetXY(Buttons[SelectedButton].X - 56, Buttons[SelectedButton].Y);

            //Check for B or Back
            if (UISystem.InputSystem.BackPressed(Controller) == true || UISystem.InputSystem.BPressed(Controller) == true)
            {
                // Sets PauseMenuClosed as the message reported when the fade-out finishes; this
                // also replaces an exit or restart request whose box was declined.
                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
                FadeTimer = 1.0f;
                FadingOut = true;
                ExitMessage = UIMessages.PauseMenuClosed;
            }

            //Check for A or Start
            if (UISystem.InputSystem.StartPressed(Controller) == true || UISystem.InputSystem.APressed(Controller) == true)
            {
                // Every branch below tests the same SelectedButton, so at most one option acts;
                // sub-windows go to index 0 of UISystem.Windows, ahead of this menu in the list.
                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);

                //Check for options screen
                if (SelectedButton == (int)Options.Options)
                {
                    // The options window gets this menu's own Callback, so its messages go
                    // straight to whoever opened the pause menu.
                    UIOptionsWindow OptionsMenu = new UIOptionsWindow(Callback, Controller);
                    UISystem.Windows.Insert(0, OptionsMenu);
                }

                //Check for instructions menu
                if (SelectedButton == (int)Options.Help)
                {
                    UIInstructions InstructionsMenu = new UIInstructions();
                    UISystem.Windows.Insert(0, InstructionsMenu);
                }

                //Confirm game buy
                if (SelectedButton == (int)Options.Ranks)
                {
                    // Trial mode is checked again at press time, matching the art that
                    // UpdateButtonPositions currently shows.
                    if (Guide.IsTrialMode == true)
                    {
                        UIBuyMe BuyMeMenu = new UIBuyMe(DefaultMessageBoxHandler, Controller);
                        UISystem.Windows.Insert(0, BuyMeMenu);
                    }
                    else
                    {
                        UIRankingsWindow RankingsMenu = null;

                        // FreeFlight and Race both open the WarehouseLit table, BombDrop opens
                        // OutdoorsDaytime and Pickups opens WarehouseDark.
                        if (UISystem.LocationType == Options_GameType.BombDrop) RankingsMenu = new UIRankingsWindow(Callback, Controller, UIRankingsWindow.RankModes.OutdoorsDaytime);
                        if (UISystem.LocationType == Options_GameType.FreeFlight) RankingsMenu = new UIRankingsWindow(Callback, Controller, UIRankingsWindow.RankModes.WarehouseLit);
                        if (UISystem.LocationType == Options_GameType.Pickups) RankingsMenu = new UIRankingsWindow(Callback, Controller, UIRankingsWindow.RankModes.WarehouseDark);
                        if (UISystem.LocationType == Options_GameType.Race) RankingsMenu = new UIRankingsWindow(Callback, Controller, UIRankingsWindow.RankModes.WarehouseLit);

                        UISystem.Windows.Insert(0, RankingsMenu);
                    }
                }

                //Tell a friend
                if (SelectedButton == (int)Options.Tell)
                {
                    //See if choosen gamertag is signed in
                    SignedInGamer ActiveGamer = Gamer.SignedInGamers[Controller];
                    // Each failed check shows an explanation box and returns false at once, which
                    // also skips the UpdateButtonPositions call at the end of Update.
                    if (ActiveGamer == null)
                    {
                        //Back out
                        UIMessageBox NotSignedIn = new UIMessageBox("Tell a Friend:", "You must be signed into a GamerTag to use this feature.", "", "Cancel", DefaultMessageBoxHandler);
                        UISystem.Windows.Insert(0, NotSignedIn);
                        return false;
                    }

                    //Check if gamertag is signed in
                    if (ActiveGamer.IsSignedInToLive == false)
                    {
                        //Back out
                        UIMessageBox NotSignedInLive = new UIMessageBox("Tell a Friend:", "Your GamerTag must be signed into Xbox LIVE to use this feature.", "", "Cancel", DefaultMessageBoxHandler);
                        UISystem.Windows.Insert(0, NotSignedInLive);
                        return false;
                    }

                    //Check gamertag privileges
                    if (ActiveGamer.Privileges.AllowCommunication == GamerPrivilegeSetting.Blocked)
                    {
                        //Back out
                        UIMessageBox NoRights = new UIMessageBox("Tell a Friend:", "Your GamerTag must be allowed to send text messages to use this feature.", "", "Cancel", DefaultMessageBoxHandler);
                        UISystem.Windows.Insert(0, NoRights);
                        return false;
                    }

                    //Show dialog
                    try
                    {
                        // The message text depends on trial mode; GuideAlreadyVisibleException,
                        // thrown when a Guide screen is already showing, and any other exception
                        // are swallowed, so the menu simply stays as it is.
                        if (Guide.IsTrialMode == true) Guide.ShowComposeMessage(Controller, "Hey! I just tried Avatar Pumpkin Smash and thought you would like it too. Go to the Games Marketplace, Explore Game Content, then Indie Games to download the FREE Trial.", null);
                        else Guide.ShowComposeMessage(Controller, "Hey! I'm playing Avatar Pumpkin Smash and thought you would like it too. Go to the Games Marketplace, Explore Game Content, then Indie Games to download the FREE Trial. If you unlock it, we can play together!", null);
                    }
                    catch (GuideAlreadyVisibleException)
                    {
                    }
                    catch (Exception)
                    {
                    }
                }

                //Exit to title screen
                if (SelectedButton == (int)Options.ExitGame)
                {
                    UIMessageBox ExitToTitle = new UIMessageBox("Quit Game:", "Are you sure you want to exit to the title screen?", "Yes", "No", QuitMessageBoxHandler);
                    // ExitMessage is set before the box opens so that QuitMessageBoxHandler's
                    // fade-out reports this request; Restart below does the same with
                    // RestartLevelRequested.
                    ExitMessage = UIMessages.ExitToTitleRequested;
                    UISystem.Windows.Insert(0, ExitToTitle);
                }

                //Restart level
                if (SelectedButton == (int)Options.Restart)
                {
                    UIMessageBox RestartLevel = new UIMessageBox("Quit Game:", "Are you sure you want to restart the current level?", "Yes", "No", QuitMessageBoxHandler);
                    ExitMessage = UIMessages.RestartLevelRequested;
                    UISystem.Windows.Insert(0, RestartLevel);
                }
            }

            //Update buttons
            UpdateButtonPositions();
            return true;
        }

        /// <summary>
        /// Draw window
        /// </summary>
        /// <param name="TimePassed"></param>
        public override void Draw(float TimePassed)
        {
            //Draw window
            UISystem.DrawBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);

            // Buttons and marker are not drawn here directly; they are reached only as children of
            // Background. SaveStateMode.SaveState makes End restore the device state this batch
            // changed.
            Background.Draw(UISystem.DrawBatch);
            
            UISystem.DrawBatch.End();
        }
    }
}
