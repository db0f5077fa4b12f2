/*
 * Shows a menu of four play modes over a background of drifting ghost sprites. The player moves a
 * highlight with the D-pad or left stick, and the choice is passed on through the callback and
 * wizard calls. The constructor loads every texture into its own ContentManager and starts a
 * fade-in. Each frame, Update first consumes the static Command that reports multiplayer results,
 * then handles the waiting states, fades, ghost motion and input; Draw renders the scene or defers
 * to a join window. Every path that leaves the menu unloads its content and removes the window at
 * index 0 of UISystem.Windows, so it expects to be the front window.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace UILibrary
{
    /// <summary>
    /// A UIWindow driven by UISystem through Update and Draw; network results reach it through the
    /// static Command field rather than through method calls.
    /// </summary>
    public class UIPlayGameMenu : UIWindow
    {
        /// <summary>
        /// Static, so each new menu replaces the manager the previous one held. The join window
        /// receives this same manager, and every exit path unloads and disposes it.
        /// </summary>
        internal static ContentManager Content;
        /// <summary>
        /// The pad whose Back, B, Y, Start and A presses are read and whose signed-in gamer is
        /// checked for online play; the D-pad and left stick are read from any pad.
        /// </summary>
        private PlayerIndex Controller = PlayerIndex.One;
        /// <summary>
        /// Sent through Callback once the fade-out completes: ExitToTitleRequested after Back or B,
        /// None after a confirmed Offline or Host choice.
        /// </summary>
        private UIMessages ExitMessage = UIMessages.None;

        /// <summary>
        /// Results and requests posted to the menu; Update acts on one value per frame and resets
        /// Command to None before returning.
        /// </summary>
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
        /// Public and static, so a result can be posted without a reference to the window.
        /// QuickMatchMessageBoxHandler and the Start or A handler also set it to TriggerQuickMatch.
        /// </summary>
        public static MultiplayerCommands Command = MultiplayerCommands.None;

        /// <summary>
        /// While QuickMatchSearching or HostStarted, the menu freezes; JoinStarted hands Update and
        /// Draw over to MultiplayerJoin.
        /// </summary>
        public enum States           
        {
            None,
            QuickMatchSearching,
            HostStarted,
            JoinStarted,
        }
        private States State = States.None;

        private UIGridFrameWindow Background = null;
        private UIPictureWindow TitleBackground = null;
        private UIPictureWindow YButton = null;
        /// <summary>
        /// Index 0 to 3 of the highlighted mode in a two by two grid: 0 and 1 form the left column
        /// from top to bottom, and 2 and 3 form the right column.
        /// </summary>
        private int SelectedButton = 0;
        /// <summary>
        /// Follows SelectedButton through DoButtonScroll; the constructor resets it and loops until
        /// the two agree.
        /// </summary>
        private int OnButton = 0;
        private UIPictureWindow[] Buttons = new UIPictureWindow[6];
        private UIPictureWindow Back = null;
        private UIPictureWindow Next = null;
        /// <summary>
        /// Seven ghost sprites. The four parallel arrays below hold each ghost's base X, its
        /// current Y, its progress from 0 to 1 along its climb, and the time the climb takes.
        /// </summary>
        private UIPictureWindow[] Ghosts = new UIPictureWindow[7];
        private UIPictureWindow Marker = null;
        /// <summary>
        /// White at 25 percent alpha, so the ghosts only faintly tint the background.
        /// </summary>
        private Color GhostColor = new Color(1.0f, 1.0f, 1.0f, 0.25f);
        private float[] GhostX = new float[7];
        private float[] GhostY = new float[7];
        private float[] GhostTimer = new float[7];
        private float[] GhostSpeed = new float[7];
        private System.Random RandomNumbers = new System.Random();

        /// <summary>
        /// Static, so the Xbox LIVE or System Link choice survives between menu instances. True
        /// means Xbox LIVE player match, and only then does MultiplayerAllowed check the online
        /// privilege.
        /// </summary>
        private static bool UsePlayerMatch = true;

        /// <summary>
        /// Set only by Back or B, so the end of the fade-out skips the wizard step.
        /// </summary>
        private bool Canceled = false;
        private UIPictureWindow TitleText = null;
        /// <summary>
        /// Builds every window, restores the last selection, reports the network type and starts
        /// the fade-in.
        /// </summary>
        public UIPlayGameMenu(UIMessageHandler Handler, PlayerIndex ActiveController, ContentManager cm)
        {
            Callback = Handler;
            Controller = ActiveController;

            // A new manager over cm's services keeps its own cache, so unloading it on exit
            // releases only this menu's textures.
            Content = new ContentManager(cm.ServiceProvider);
            Content.RootDirectory = "Content\\UILibrary";

            TitleBackground = new UIPictureWindow();
            TitleBackground.SetUp(0, 0, Content.Load<Texture2D>("TitleScreen\\Background"));

            // Counts from 1 so the texture names run Ghost1 to Ghost7 while the array slots run 0
            // to 6.
            for (int i = 1; i < 8; ++i)
            {
                Ghosts[i - 1] = new UIPictureWindow();
                Ghosts[i - 1].SetUp(0, 720, Content.Load<Texture2D>("TitleScreen\\Ghosts\\Ghost" + i.ToString()));
                Ghosts[i - 1].DrawColor = GhostColor;

                // Each ghost gets a random X from 0 to 1279, a climb time from 1 to 4 and a start
                // progress from 0 to 1, so the ghosts enter staggered rather than together. Update
                // recomputes Y from the progress on its first frame.
                GhostX[i - 1] = this.RandomNumbers.Next(1280);
                GhostY[i - 1] = 720;
                GhostSpeed[i - 1] = (float)RandomNumbers.NextDouble() * 3.0f + 1.0f;
                GhostTimer[i - 1] = (float)RandomNumbers.NextDouble();
            }

            // Title
            TitleText = new UIPictureWindow();
            // The title is attached to TitleBackground, which is never faded in this class.
            TitleText.SetUp(267, 3, Content.Load<Texture2D>("TitleScreen\\Title"));
            TitleBackground.AddChild(TitleText);
            Background = new UIGridFrameWindow();
            // Full-screen 1280x720 frame that holds the mode buttons and the marker as children.
            Background.CreateNoTitle(0, 0, 1280, 720, "");
            Background.SetVisible(true);

            // Mode advances with the loop, so button i gets the textures of the mode i steps after
            // Offline. Later code relies on this order when it casts SelectedButton to
            // PlayGameModes.
            PlayGameModes Mode = PlayGameModes.Offline;

            for (int i = 0; i < 4; ++i)
            {
                // Lays the buttons out column first: i=0 at (190,291), i=1 at (190,371), i=2 at
                // (700,291), i=3 at (700,371).
                int x = 190;

                if (i > 1)
                    x = 700;

                int Y = 291;
                if (i == 1 || i == 3)
                    Y = 371;

                Buttons[i] = new UIPictureWindow();
                // Each button has a normal texture and a Selected texture; Update shows the second
                // image only on the highlighted button.
                Buttons[i].SetUp(x, Y, Content.Load<Texture2D>("Wizard\\PlayGameModes\\" + Mode.ToString()), 
                                       Content.Load<Texture2D>("Wizard\\PlayGameModes\\" + Mode.ToString() + "Selected"));
                this.Background.AddChild(Buttons[i]);
                ++Mode;
            }

            // An arrow that Update places 56 pixels left of the highlighted button each frame.
            Marker = new UIPictureWindow();
            Marker.SetUp(0, 0, Content.Load<Texture2D>("TitleScreen\\Marker"));
            Background.AddChild(Marker);

            // Restores the selection saved when the menu was last left with Back, B, Start or A.
            SelectedButton = UISystem.CurrentPlayerData.PlayGameSelection;
            OnButton = UISystem.CurrentPlayerData.PlayGameSelection;

            this.Back = new UIPictureWindow();
            Back.SetUp(128, 515, Content.Load<Texture2D>("MessageBoxes\\ArrowButton32Back"));
            Back.SetCaption("Back to Title Screen", UIPictureWindow.CaptionTypes.Right, Fonts.Halloween22, Color.LightYellow);

            this.Next = new UIPictureWindow();
            Next.SetUp(1050, 515, Content.Load<Texture2D>("MessageBoxes\\ArrowButton32Start"));
            Next.SetCaption("Next", UIPictureWindow.CaptionTypes.Right, Fonts.Halloween22, Color.LightYellow);

            // The caption names the network type that Y would switch to, not the current one.
            this.YButton = new UIPictureWindow();
            YButton.SetUp(550, 515, Content.Load<Texture2D>("MessageBoxes\\Button32Y"));
            if (UsePlayerMatch == false)
                YButton.SetCaption("Change to Xbox LIVE", UIPictureWindow.CaptionTypes.Right, Fonts.Halloween22, Color.LightYellow);
            else
                YButton.SetCaption("Change to System Link", UIPictureWindow.CaptionTypes.Right, Fonts.Halloween22, Color.LightYellow);

            // These start transparent, and Update raises their alpha with FadeTimer while
            // FadingIn. The title background and ghosts are not part of the fade-in.
            Back.SetWindowAlpha(0.0f);
            Next.SetWindowAlpha(0.0f);
            YButton.SetWindowAlpha(0.0f);
            Background.SetWindowAlpha(0.0f);

            FadingIn = true;
            
            // Reports the current network type at once, so the receiver matches the static choice
            // kept from the last visit.
            if (UsePlayerMatch == false)
                Callback.Invoke(GUID, UIMessages.UseSystemLink, 0, 0);
            else
                Callback.Invoke(GUID, UIMessages.UsePlayerMatch, 0, 0);


            Callback.Invoke(GUID, UIMessages.WizardVenueSelectionStarted, 0, 0);

            // Joining is static, so a true value left from an earlier visit would otherwise freeze
            // Update at its early-return check.
            Joining = false;
            OnButton = 0;
            // DoButtonScroll copies SelectedButton into OnButton, so this loop runs at most once.
            while (SelectedButton != OnButton)
            {
                DoButtonScroll(0.0f);
            }
            // Clears any command left over from a previous visit, so the first Update does not act
            // on it.
            Command = MultiplayerCommands.None;
        }
        /// <summary>
        /// Ignores every message. It is used by the error boxes whose only labelled button is
        /// Cancel.
        /// </summary>
        public void DefaultMessageBoxHandler(Guid WindowGUID, UIMessages Message, int Data1, int Data2)
        {
        }
        /// <summary>
        /// Handles the box shown after a failed quick match. MB_OK posts TriggerQuickMatch so the
        /// next Update restarts the search; any other answer closes the timed message box.
        /// </summary>
        public void QuickMatchMessageBoxHandler(Guid WindowGUID, UIMessages Message, int Data1, int Data2)
        {
            if (Message == UIMessages.MB_OK)
            {
                Command = MultiplayerCommands.TriggerQuickMatch;
            }
            else
            {
                UISystem.CloseTimedMessageBox();
            }
        }
        /// <summary>
        /// Moves OnButton onto SelectedButton in a single step, whatever the time passed.
        /// </summary>
        private void DoButtonScroll(float TimePassed)
        {
            OnButton = SelectedButton ;
          
        }
        /// <summary>
        /// The join window created when Join is confirmed. JoinClose, JoinSuccess and JoinFailed
        /// all set it back to null.
        /// </summary>
        public static UIMultiplayerJoin MultiplayerJoin = null;
        /// <summary>
        /// While this is true, Update returns false before animating or reading input.
        /// </summary>
        public static bool Joining = false;

        /// <summary>
        /// Runs one frame in this order: sign-in check, posted command, waiting states, fades,
        /// ghost motion, then input. It returns false after leaving through a sign-in change, quick
        /// match or host success, or the end of a fade-out. It also returns false after starting a
        /// quick match search and while waiting. A join in progress returns the join window's
        /// result; every other path returns true.
        /// </summary>
        public override bool Update(float TimePassed)
        {
            // A sign-in change drops the menu at once without a fade: content is released, the
            // front window is removed and the title screen is requested.
            if (UISystem.SignInChanged == true)
            {
                // Failures from Unload or Dispose are ignored so the window is still removed; the
                // same pattern recurs on every exit path.
                try
                {
                    Content.Unload();
                    Content.Dispose();
                }
                catch
                {
                }
                UISystem.Windows.RemoveAt(0);
                Callback.Invoke(GUID, UIMessages.ExitToTitleRequested, 0, 0);
                return false;
            }

            // Only one command is handled per frame, and each case clears Command before returning
            // so the same result is not handled twice.
            switch (Command)
            {
                case MultiplayerCommands.TriggerQuickMatch:
                    {
                        // The searching notice is given a duration of 500, far longer than the 1.0
                        // toggle notices; the success and fail cases close it. The
                        // QuickMatchStartSearch message starts the actual search.
                        UISystem.ShowTimedMessage("Quick Match", "Searching for a game to join...", 500.0f, TimedMessagePosition.Middle);
                        State = States.QuickMatchSearching;
                       
                        Command = MultiplayerCommands.None;
                        Callback.Invoke(GUID, UIMessages.QuickMatchStartSearch, 0, 0);
                     
                        return false;
                    }

                // The search found a game, so the menu leaves without fading and asks the receiver
                // to start the match.
                case MultiplayerCommands.QuickMatchSuccess:
                    {
                        Command = MultiplayerCommands.None;
                        UISystem.CloseTimedMessageBox();
                        try
                        {
                            Content.Unload();
                            Content.Dispose();
                        }
                        catch
                        {
                        }
                        UISystem.Windows.RemoveAt(0);
                        Callback.Invoke(GUID, UIMessages.QuickMatchStartGame, 0, 0);
                        return false;
                    }
                case MultiplayerCommands.QuickMatchFail:
                    {
                        Command = MultiplayerCommands.None;
                        State = States.None;
                        UISystem.CloseTimedMessageBox();

                        // Inserted at index 0 so it becomes the front window. Its handler can post
                        // TriggerQuickMatch again, so the search repeats until the player cancels.
                        UIMessageBox MB = new UIMessageBox("Quick Match:",
                                                           "No online games were found.",
                                                            "Search Again", "Cancel", new UIMessageHandler(this.QuickMatchMessageBoxHandler));

                        UISystem.Windows.Insert(0, MB);
                        return true;

                    }

                // Hosting succeeded, so the menu leaves without fading and asks the receiver to
                // start the hosted game.
                case MultiplayerCommands.HostSuccess:
                    {
                        Command = MultiplayerCommands.None;
                        UISystem.CloseTimedMessageBox();
                        try
                        {
                            Content.Unload();
                            Content.Dispose();
                        }
                        catch
                        {
                        }
                        UISystem.Windows.RemoveAt(0);
                        Callback.Invoke(GUID, UIMessages.HostStartGame, 0, 0);
                        return false;
                    }
                // Hosting failed: the menu returns to normal input behind an error box.
                case MultiplayerCommands.HostFail:
                    {
                        Command = MultiplayerCommands.None;
                        State = States.None;
                        UISystem.CloseTimedMessageBox();

                        UIMessageBox MB = new UIMessageBox("Host Game:",
                                                            "An Online Session could not be created at this time.",
                                                            "", "Cancel", new UIMessageHandler(this.DefaultMessageBoxHandler));

                        UISystem.Windows.Insert(0, MB);
                        return true;
                    }
                // The join window was closed, so the join state is cleared and the menu resumes
                // without leaving.
                case MultiplayerCommands.JoinClose:
                    {
                        Joining = false;
                        State = States.None;
                        UISystem.CloseTimedMessageBox();
                        Command = MultiplayerCommands.None;
                        State = States.None;
                        MultiplayerJoin = null;
                        return true;
                    }
                // The menu removes itself, but unlike the quick match and host success cases it
                // sends no message through Callback.
                case MultiplayerCommands.JoinSuccess:
                    {
                        Joining = false;
                        UISystem.CloseTimedMessageBox();
                        Command = MultiplayerCommands.None;
                        State = States.None;
                        MultiplayerJoin = null;

                        try
                        {
                            Content.Unload();
                            Content.Dispose();
                        }
                        catch
                        {
                        }

                        UISystem.Windows.RemoveAt(0);

                        return true;
                    }
                // Joining failed: the join state is cleared and an error box is put in front of
                // the menu.
                case MultiplayerCommands.JoinFailed:
                    {
                        Joining = false;
                        State = States.None;
                        UISystem.CloseTimedMessageBox();
                        Command = MultiplayerCommands.None;

                        UIMessageBox MB = new UIMessageBox("Join Game:",
                                                           "An error occurred while connecting to the game.",
                                                            "", "Cancel", new UIMessageHandler(this.DefaultMessageBoxHandler));

                        UISystem.Windows.Insert(0, MB);
                        MultiplayerJoin = null;
                        return true;
                    }

            }

            // Only None reaches this line, since every other case returns.
            Command = MultiplayerCommands.None;

            // While a quick match search, host or join is pending, the menu stops animating and
            // ignores input.
            if (State == States.QuickMatchSearching ||
                State == States.HostStarted ||
                Joining == true) 
            {
               
                return false;
            }

            // Hands the frame to the join window. If that window is gone, the menu falls back to
            // its own handling in this same frame.
            if (State == States.JoinStarted)
            {
               
                if (MultiplayerJoin != null) return MultiplayerJoin.Update(TimePassed);
                else State = States.None;
            }

            if (FadingIn == true)
            {
                // FadeTimer grows by TimePassed times FADE_SPEED and stops at 1. Input is still
                // read while the menu fades in.
                FadeTimer += TimePassed * UISystem.FADE_SPEED;

                if (FadeTimer >= 1.0f)
                {
                    FadeTimer = 1.0f;
                    FadingIn = false;
                }

                this.Background.SetWindowAlpha(FadeTimer);
                this.Next.SetWindowAlpha(FadeTimer);
                this.Back.SetWindowAlpha(FadeTimer);
                this.YButton.SetWindowAlpha(FadeTimer);
                
            }

            for (int i = 0; i < 7; ++i)
            {

                // Progress advances by TimePassed divided by the climb time, so a ghost with
                // GhostSpeed 2 reaches 1 after TimePassed has summed to 2.
                GhostTimer[i] += TimePassed / GhostSpeed[i];

                // Example: progress 0.5 gives Y = 720 + (-290 - 720) * 0.5 = 215. At progress 1, Y
                // reaches -290 and the ghost respawns.
                GhostY[i] = MathHelper.Lerp(720.0f, -290.0f, GhostTimer[i]);

                if (GhostY[i] <= -290.0f)
                {
                    GhostY[i] = 720.0f;
                    GhostX[i] = this.RandomNumbers.Next(1280);
                    // Respawned ghosts take 2 to 5 to climb, a slower range than the 1 to 4 used
                    // at start.
                    GhostSpeed[i] = (float)RandomNumbers.NextDouble() * 3.0f + 2.0f;
                    GhostTimer[i] = 0.0f;
                }

                // Sways X by up to 145 pixels with the sine of progress times 5. At progress 0.5
                // the offset is sin(2.5) * 145, about 87.
                this.Ghosts[i].SetXY((int)(GhostX[i] + (float)Math.Sin(GhostTimer[i] * 5.0f) * 145.0f), (int)GhostY[i]);
            }

            // During a fade-out, the return true below skips all input handling. When FadeTimer
            // reaches 0, the window releases its content, removes itself and sends ExitMessage.
            if (FadingOut == true)
            {
                FadeTimer -= TimePassed * UISystem.FADE_SPEED;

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

                    Callback.Invoke(GUID, ExitMessage, 0, 0);

                    // After a confirmed exit, Host moves the wizard to step 5. Offline
                    // is the only other choice that fades out on confirm, and it moves to step 3.
                    // A cancel moves to neither.
                    if (Canceled == false)
                    {
                        if (SelectedButton == (int)PlayGameModes.Host)
                        {
                            UISystem.StepWizard(5);
                        }
                        else
                        {
                            UISystem.StepWizard(3);
                        }
                    }

                    return false;
                }
                else
                {
                    // Unlike the fade-in, the fade-out also fades the ghosts.
                    for (int i = 0; i < 7; ++i)
                    {
                        this.Ghosts[i].SetWindowAlpha(FadeTimer);
                    }

                    this.Next.SetWindowAlpha(FadeTimer);
                    this.Back.SetWindowAlpha(FadeTimer);
                    this.Background.SetWindowAlpha(FadeTimer);
                    this.YButton.SetWindowAlpha(FadeTimer);
                    return true;
                }
            }

            // Up and down step through indices 0 to 3 and wrap, so down from 1 (bottom left) goes
            // to 2 (top right) and down from 3 returns to 0. A press on any controller's D-pad
            // counts.
            if (UISystem.InputSystem.HasDPadDownBeenPressedOnAnyController() == true)
            {
                if (SelectedButton < 3)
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

            if (UISystem.InputSystem.HasDPadUpBeenPressedOnAnyController() == true)
            {
                if (SelectedButton > 0)
                {
                    SelectedButton--;
                    UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                }
                else
                {
                    SelectedButton = 3;
                    UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                }
            }

            // Left and right both swap columns because each move wraps across the two columns: 0
            // and 2 trade places, and so do 1 and 3.
            if (UISystem.InputSystem.HasDPadRightBeenPressedOnAnyController() == true)
            {
                if (SelectedButton < 2)
                {
                    SelectedButton += 2;
                    UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                }
                else
                {
                    SelectedButton -= 2;
                    UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                }
            }

            if (UISystem.InputSystem.HasDPadLeftBeenPressedOnAnyController() == true)
            {
                if (SelectedButton > 1)
                {
                    SelectedButton -= 2;
                    UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                }
                else
                {
                    SelectedButton += 2;
                    UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                }
            }

            // Limits stick repeats: each stick move sets the timer to ANALOG_FREQUENCY, and the
            // stick is ignored until the timer counts back to 0.
            if (ThumbstickTimer > 0)
            {
                ThumbstickTimer -= TimePassed;
                if (ThumbstickTimer < 0)
                    ThumbstickTimer = 0;
            }

            if (ThumbstickTimer == 0)
            {
                // The timer is tested only once before this loop, so in a single frame every pad
                // and axis past the dead zone can move the selection. The axes are checked in the
                // order right, left, down, up.
                for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; ++i)
                {
                    if ((UISystem.InputSystem.GetLeftStickXPosition(i) > UISystem.ANALOG_DEADZONE))
                    {
                        if (SelectedButton < 2)
                        {
                            SelectedButton += 2;
                            UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                            ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                        }
                        else
                        {
                            SelectedButton -= 2;
                            UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                            ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                        }
                    }

                    if (UISystem.InputSystem.GetLeftStickXPosition(i) < -UISystem.ANALOG_DEADZONE)
                    {
                        if (SelectedButton > 1)
                        {
                            SelectedButton -= 2;
                            UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                            ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                        }
                        else
                        {
                            SelectedButton += 2;
                            UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                            ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                        }
                    }

                    // A stick Y below the negative dead zone counts as down, matching the D-pad
                    // down branch.
                    if (UISystem.InputSystem.GetLeftStickYPosition(i) < -UISystem.ANALOG_DEADZONE)
                    {
                        if (SelectedButton < 3)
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

                    if ((UISystem.InputSystem.GetLeftStickYPosition(i) > UISystem.ANALOG_DEADZONE))
                    {
                        if (SelectedButton > 0)
                        {
                            SelectedButton--;
                            UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                            ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                        }
                        else
                        {
                            SelectedButton = 3;
                            UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                            ThumbstickTimer = UISystem.ANALOG_FREQUENCY;
                        }
                    }


                }
            }

            // Exactly one button shows its Selected image, and the marker sits 56 pixels to its
            // left at the same Y.
            for (int i = 0; i < 4; ++i) Buttons[i].ShowSecondImage = false;
            Buttons[SelectedButton].ShowSecondImage = true;
            Marker.SetXY(Buttons[SelectedButton].X - 56, Buttons[SelectedButton].Y);

            // Back and B are read only from Controller. They start a fade-out that ends in
            // ExitToTitleRequested with no wizard step, and they save the selection for the next
            // visit.
            if ((UISystem.InputSystem.BackPressed(Controller) == true) || (UISystem.InputSystem.BPressed(Controller) == true))
            {
                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
                //Out of here
                FadeTimer = 1.0f;
                FadingOut = true;
                ExitMessage = UIMessages.ExitToTitleRequested;
                Canceled = true;
                UISystem.CurrentPlayerData.PlayGameSelection = SelectedButton;
            }
            
            // Y flips the static network type, tells the receiver and changes the caption to name
            // the other type. Start or A closes the 1.0 notice early if it is still showing.
            if ((UISystem.InputSystem.YPressed(Controller) == true))
            {
                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
                if (UsePlayerMatch == true)
                {
                    UISystem.ShowTimedMessage("", "System Link Activated", 1.0f, TimedMessagePosition.Middle);
                    UsePlayerMatch = false;
                    Callback.Invoke(GUID, UIMessages.UseSystemLink, 0, 0);
                    YButton.SetCaption("Change to Xbox LIVE", UIPictureWindow.CaptionTypes.Right, Fonts.Halloween22, Color.LightYellow);
                }
                else
                {
                    UISystem.ShowTimedMessage("", "Xbox LIVE Activated", 1.0f, TimedMessagePosition.Middle);
                    UsePlayerMatch = true;
                    Callback.Invoke(GUID, UIMessages.UsePlayerMatch, 0, 0);
                    YButton.SetCaption("Change to System Link", UIPictureWindow.CaptionTypes.Right, Fonts.Halloween22, Color.LightYellow);
                }
               
            }

            // Start or A confirms the choice. The mode is written to TempWizardData and the
            // selection saved before MultiplayerAllowed runs, so both happen even when online play
            // is refused.
            if ((UISystem.InputSystem.StartPressed(Controller) == true) || (UISystem.InputSystem.APressed(Controller) == true))
            {
                UISystem.CloseTimedMessageBox();
                UISystem.TempWizardData.PlayGameMode = (PlayGameModes)SelectedButton;
                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
                UISystem.CurrentPlayerData.PlayGameSelection = SelectedButton;
               
                //Out of here
                if (SelectedButton == (int)PlayGameModes.Offline)
                {
                    FadeTimer = 1.0f;
                    FadingOut = true;
                    ExitMessage = UIMessages.None;
                    return true;
                }

                // MultiplayerAllowed shows its own message box when it refuses, so nothing more is
                // done here on false.
                if (MultiplayerAllowed() == true)
                {
                    //Online
                    if (SelectedButton == (int)PlayGameModes.QuickMatch)
                    {
                        // The next Update starts the quick match through the TriggerQuickMatch
                        // case; it is not started here.
                        Command = MultiplayerCommands.TriggerQuickMatch; 
                    }
                    //Host
                    if (SelectedButton == (int)PlayGameModes.Host)
                    {
                        // Host fades out like Offline, with ExitMessage set to None.
                        FadeTimer = 1.0f;
                        FadingOut = true;
                        ExitMessage = UIMessages.None;
                    }
                    //Join
                    if (SelectedButton == (int)PlayGameModes.Join)
                    {
                        // The join window receives this menu's ContentManager. JoinStarted routes
                        // later Update and Draw calls to it.
                        MultiplayerJoin = new UIMultiplayerJoin(Callback, Controller, Content);

                        State = States.JoinStarted;
                    }
                }
               
            }

            return true;
        }
        /// <summary>
        /// Handles the trial-mode box: MB_OK puts a UIBuyMe window in front; any other answer does
        /// nothing.
        /// </summary>
        public void UnlockMessageBoxHandler(Guid WindowGUID, UIMessages Message, int Data1, int Data2)
        {
            if (Message == UIMessages.MB_OK)
            {
                UIBuyMe BuyMe = new UIBuyMe(this.Callback, this.Controller);
                UISystem.Windows.Insert(0, BuyMe);
            }
        }
        /// <summary>
        /// Checks, in order, for trial mode, for a gamer signed in on Controller, and, for Xbox
        /// LIVE only, for the online-session privilege. The first failure puts a message box in
        /// front and returns false. An exception also returns false, but shows no box.
        /// </summary>
        private bool MultiplayerAllowed()
        {
            try
            {
                //Is player on trial version?
                if (Guide.IsTrialMode == true)
                {
                    UIMessageBox MB = new UIMessageBox("Trial Mode:",
                        "You cannot play online in trial mode.",
                        "Unlock Now", "Cancel", new UIMessageHandler(this.UnlockMessageBoxHandler));

                    UISystem.Windows.Insert(0, MB);
                    return false;
                }

                //Is player signed in?
                SignedInGamer Player = Gamer.SignedInGamers[Controller];

                // SignedInGamers indexed by pad gives null when no gamer is signed in on that pad.
                if (Player == null)
                {
                    UIMessageBox MB = new UIMessageBox("Online Play:",
                        "You must be signed in to a Gamertag with a Gold Xbox LIVE subscription to play online.",
                        "", "Cancel", new UIMessageHandler(this.DefaultMessageBoxHandler));
                    
                    UISystem.Windows.Insert(0, MB);
                    return false;
                }

                //Does player have the rights to connect?

                if (Player.Privileges.AllowOnlineSessions == false && UsePlayerMatch == true)
                {
                    // System Link skips this refusal because UsePlayerMatch is false for it.
                    UIMessageBox MB = new UIMessageBox("Online Play:",
                        "This Gamertag does not have permission to play online.",
                        "", "Cancel", new UIMessageHandler(this.DefaultMessageBoxHandler));

                    UISystem.Windows.Insert(0, MB);
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// During a join the join window draws instead of the menu. Otherwise one alpha-blended
        /// batch draws back to front: background picture, ghosts, button frame, then the Next, Back
        /// and Y prompts.
        /// </summary>
        public override void Draw(float TimePassed)
        {
            if (State == States.JoinStarted)
            {
                MultiplayerJoin.Draw(TimePassed);
            }
            else
            {
                // SaveStateMode.SaveState restores the device render state when End is called.
                UISystem.DrawBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);

                // Drawing exceptions are swallowed so that End is still called and the batch is
                // never left open.
                try
                {
                    this.TitleBackground.Draw(UISystem.DrawBatch);

                    for (int i = 0; i < 7; ++i)
                    {
                        this.Ghosts[i].Draw(UISystem.DrawBatch);
                    }

                    this.Background.Draw(UISystem.DrawBatch);
                    this.Next.Draw(UISystem.DrawBatch);
                    this.Back.Draw(UISystem.DrawBatch);
                    this.YButton.Draw(UISystem.DrawBatch);
                }
                catch
                {
                }

                UISystem.DrawBatch.End();
            }
        }
    }
}
