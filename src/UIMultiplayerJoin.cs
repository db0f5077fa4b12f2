using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using UILibrary;

namespace UILibrary
{
    /// <summary>
    /// The multiplayer game join window
    /// </summary>
    public class UIMultiplayerJoin : UIWindow
    {
        /// <summary>
        /// The session to join
        /// </summary>
        public static int SessionToJoin = 0;
        /// <summary>
        /// Current searching boolean status
        /// </summary>
        public static bool Searching = true;
        /// <summary>
        /// All the available game servers online currently
        /// </summary>
        public static AvailableNetworkSessionCollection availableSessions = null;

        #region Private Attributes
        /// <summary>
        /// The current controller being used.
        /// </summary>
        private PlayerIndex Controller = PlayerIndex.One;

        // UI Stuff Here.
        private UIPictureWindow Background = null;

        /// <summary>
        /// UI picture to look more up
        /// </summary>
        private UIPictureWindow MoreUp;
        /// <summary>
        /// UI Picture for More Down
        /// </summary>
        private UIPictureWindow MoreDown;

        /// <summary>
        /// The UI Picture well of each session
        /// </summary>
        private UIPictureWindow Well1, Well2, Well3, Well4;
        /// <summary>
        /// The UI Name label of each session
        /// </summary>
        private UITextLabel Name1, Name2, Name3, Name4;
        /// <summary>
        /// The UI players label of each session
        /// </summary>
        private UITextLabel Players1, Players2, Players3, Players4;
        /// <summary>
        /// The UI voice players text label
        /// </summary>
        private UITextLabel VoicePlayers1, VoicePlayers2, VoicePlayers3, VoicePlayers4;
        /// <summary>
        /// The UI game type of each session
        /// </summary>
        private UIPictureWindow GameType1, GameType2, GameType3, GameType4;

        /// <summary>
        /// The current selection
        /// </summary>
        private int CurrentSelection = 0;
        /// <summary>
        /// Timer
        /// </summary>
        private float Timer;
        /// <summary>
        /// The topmost display selection
        /// </summary>
        private int TopSelection;
        /// <summary>
        /// The searching box timer
        /// </summary>
        private float SearchBoxTimer = 0.0f;
        #endregion

        private ContentManager Content;

        /// <summary>
        /// A list of commands that can be issued to this window within the Update loop.
        /// </summary>
        public enum MultiplayerCommands
        {
            /// <summary>
            /// No command.
            /// </summary>
            None,
            /// <summary>
            /// Build the wells
            /// </summary>
            BuildWells,
            /// <summary>
            /// Trigger the searching box
            /// </summary>
            TriggerSearchingBox,
            /// <summary>
            /// Trigger the search
            /// </summary>
            TriggerSearch,
            /// <summary>
            /// Search wait status
            /// </summary>
            SearchWait
        };
        /// <summary>
        /// The current command
        /// </summary>
        public static MultiplayerCommands Command = MultiplayerCommands.None;

        /// <summary>
        /// UI Constructor
        /// </summary>
        /// <param name="Handler">UI Message Handler</param>
        /// <param name="ActiveController">Controller</param>
        /// <param name="cm">Content Manager</param>
        public UIMultiplayerJoin(UIMessageHandler Handler, PlayerIndex ActiveController, ContentManager cm)
        {
            // Default member assignments.
            Controller = ActiveController;
            Callback = Handler;
            Content = cm;

            // Construct the Background.
            Background = new UIPictureWindow();
            // The background changes to the join background once results are shown, and back to
            // this one when a search starts again.
            Background.SetUp(0, 0, cm.Load<Texture2D>("Multiplayer\\Background"));

            // Construct the wells and players
            Well1 = new UIPictureWindow();
            Well2 = new UIPictureWindow();
            Well3 = new UIPictureWindow();
            Well4 = new UIPictureWindow();
            Well1.SetUp(130, 128, "Multiplayer\\Well", "Multiplayer\\WellSelected");
            Well2.SetUp(130, 250, "Multiplayer\\Well", "Multiplayer\\WellSelected");
            Well3.SetUp(130, 372, "Multiplayer\\Well", "Multiplayer\\WellSelected");
            Well4.SetUp(130, 494, "Multiplayer\\Well", "Multiplayer\\WellSelected");

            Players1 = new UITextLabel();
            Players2 = new UITextLabel();
            Players3 = new UITextLabel();
            Players4 = new UITextLabel();

            GameType1 = new UIPictureWindow();
            GameType2 = new UIPictureWindow();
            GameType3 = new UIPictureWindow();
            GameType4 = new UIPictureWindow();

            // These texts are filled in by CreateWell before any well is made visible.
            Players1.SetUp(38, 60, "Players: 20/20", Fonts.Halloween22, Color.Yellow);
            Players2.SetUp(38, 60, "Players: 20/20", Fonts.Halloween22, Color.Yellow);
            Players3.SetUp(38, 60, "Players: 20/20", Fonts.Halloween22, Color.Yellow);
            Players4.SetUp(38, 60, "Players: 20/20", Fonts.Halloween22, Color.Yellow);

            GameType1.SetUp(815, 25, "Multiplayer\\Map0");
            GameType2.SetUp(815, 25, "Multiplayer\\Map0");
            GameType3.SetUp(815, 25, "Multiplayer\\Map0");
            GameType4.SetUp(815, 25, "Multiplayer\\Map0");

            Name1 = new UITextLabel();
            Name1.SetUp(38, 15, "Name", Fonts.Halloween22, Color.White);
            Name2 = new UITextLabel();
            Name2.SetUp(38, 15, "Name", Fonts.Halloween22, Color.White);
            Name3 = new UITextLabel();
            Name3.SetUp(38, 15, "Name", Fonts.Halloween22, Color.White);
            Name4 = new UITextLabel();
            Name4.SetUp(38, 15, "Name", Fonts.Halloween22, Color.White);

            VoicePlayers1 = new UITextLabel();
            VoicePlayers1.SetUp(435, 15, "Round", Fonts.Halloween22, Color.White);
            VoicePlayers2 = new UITextLabel();
            VoicePlayers2.SetUp(435, 15, "Round", Fonts.Halloween22, Color.White);
            VoicePlayers3 = new UITextLabel();
            VoicePlayers3.SetUp(435, 15, "Round", Fonts.Halloween22, Color.White);
            VoicePlayers4 = new UITextLabel();
            VoicePlayers4.SetUp(435, 15, "Round", Fonts.Halloween22, Color.White);

            Well1.AddChild(Name1);
            Well1.AddChild(Players1);
            Well1.AddChild(GameType1);
            Well1.AddChild(VoicePlayers1);

            Well2.AddChild(Name2);
            Well2.AddChild(Players2);
            Well2.AddChild(GameType2);
            Well2.AddChild(VoicePlayers2);

            Well3.AddChild(Name3);
            Well3.AddChild(Players3);
            Well3.AddChild(GameType3);
            Well3.AddChild(VoicePlayers3);

            Well4.AddChild(Name4);
            Well4.AddChild(Players4);
            Well4.AddChild(GameType4);
            Well4.AddChild(VoicePlayers4);

            Background.AddChild(Well1);
            Background.AddChild(Well2);
            Background.AddChild(Well3);
            Background.AddChild(Well4);

            // UP and Down
            MoreUp = new UIPictureWindow();
            MoreUp.SetUp(317, 98, "Multiplayer\\MoreUp");
            Background.AddChild(MoreUp);

            MoreDown = new UIPictureWindow();
            MoreDown.SetUp(317, 617, "Multiplayer\\MoreDown");
            Background.AddChild(MoreDown);

            Timer = 0.0f;
            // Nothing is listed until a search finishes.
            Well1.SetVisible(false);
            Well2.SetVisible(false);
            Well3.SetVisible(false);
            Well4.SetVisible(false);
            MoreDown.SetVisible(false);
            MoreUp.SetVisible(false);
            // The static state is reset here, because it is shared by every instance and would
            // otherwise keep the last window's results and command.
            SessionToJoin = 0;
            Searching = false;
            availableSessions = null;
            // The window opens straight into the searching box on its first update.
            Command = MultiplayerCommands.TriggerSearchingBox;
        }
        /// <summary>
        /// Default message box handler
        /// </summary>
        /// <param name="WindowGUID">Window ID</param>
        /// <param name="Message">The UI Message passed</param>
        /// <param name="Data1">Data 1</param>
        /// <param name="Data2">Data 2</param>
        public void DefaultMessageBoxHandler(Guid WindowGUID, UIMessages Message, int Data1, int Data2)
        {
        }
        /// <summary>
        /// Join box handler
        /// </summary>
        /// <param name="WindowGUID">Window ID</param>
        /// <param name="Message">The UI Message passed</param>
        /// <param name="Data1">Data 1</param>
        /// <param name="Data2">Data 2</param>
        public void JoinBoxHandler(Guid WindowGUID, UIMessages Message, int Data1, int Data2)
        {
            // Either answer ends the search state. OK goes back to the searching box, so a retry
            // again passes the sign-in check and waits its one second.
            Searching = false;
            if (Message == UIMessages.MB_OK)
            {
                Command = MultiplayerCommands.TriggerSearchingBox;
            }
            else
            {
                UIPlayGameMenu.Command = UIPlayGameMenu.MultiplayerCommands.JoinClose;
            }
        }
        /// <summary>
        /// Fills the well boxes
        /// </summary>
        private void FillWells()
        {
            // turn off to begin with
            Well1.SetVisible(false);
            Well2.SetVisible(false);
            Well3.SetVisible(false);
            Well4.SetVisible(false);
            MoreDown.SetVisible(false);
            MoreUp.SetVisible(false);

            if (availableSessions == null) return;
            if (availableSessions.Count == 0) return;

            // Any earlier session puts the up arrow on screen.
            if (TopSelection > 0)
            {
                // more up to look at
                MoreUp.SetVisible(true);
            }
            // The down arrow shows only while sessions remain below the fourth row. For example,
            // with top 2 and 7 sessions, 2 + 4 = 6 < 7, so it shows; at top 3 it does not.
            if (TopSelection + 4 < availableSessions.Count)
            {
                // more down to look at
                MoreDown.SetVisible(true);
            }

            // The first well is filled without a count check because the empty and null cases have
            // already returned and TopSelection stays below Count. Wells past the end of the list
            // stay hidden from the reset above.
            CreateWell(availableSessions[TopSelection], Well1, Name1, Players1, VoicePlayers1, GameType1);
            if (availableSessions.Count > TopSelection + 1) CreateWell(availableSessions[TopSelection + 1], Well2, Name2, Players2, VoicePlayers2, GameType2);
            if (availableSessions.Count > TopSelection + 2) CreateWell(availableSessions[TopSelection + 2], Well3, Name3, Players3, VoicePlayers3, GameType3);
            if (availableSessions.Count > TopSelection + 3) CreateWell(availableSessions[TopSelection + 3], Well4, Name4, Players4, VoicePlayers4, GameType4);
        }
        /// <summary>
        /// Creates the well for display (draws it)
        /// </summary>
        /// <param name="Session">The session to draw</param>
        /// <param name="Well">The well to display on</param>
        /// <param name="Name">The name box</param>
        /// <param name="Players">The player box</param>
        /// <param name="Voice">The voice box</param>
        /// <param name="GameType">The game type box</param>
        private void CreateWell(AvailableNetworkSession Session, UIPictureWindow Well, UITextLabel Name, UITextLabel Players, UITextLabel Voice, UIPictureWindow GameType)
        {
            // The capacity is the joined players plus the open public and private slots. For
            // example, 3 joined with 4 public and 1 private open shows "3 of 8".
            int MaxPlayers = Session.CurrentGamerCount + Session.OpenPublicGamerSlots + Session.OpenPrivateGamerSlots;

            Name.SetText(Session.HostGamertag);

            // A Mode of 0 shows the teams label, and any other value shows free for all.
            if (Session.SessionProperties[(int)SessionProperty.Mode].Value == 0)
            {
                Players.SetText("Teams - Players: " + Session.CurrentGamerCount.ToString() + " of " + MaxPlayers.ToString());

            }
            else
            {
                Players.SetText("Free for All - Players: " + Session.CurrentGamerCount.ToString() + " of " + MaxPlayers.ToString());
            }

            // The Map property picks a map picture from 0 to 3. Any other value leaves the picture
            // as it was, which may be the one from a session shown earlier in this well.
            if (Session.SessionProperties[(int)SessionProperty.Map].Value == 0)
            {
                GameType.SetUp(815, 16, "Multiplayer\\Map0");
            }

            if (Session.SessionProperties[(int)SessionProperty.Map].Value == 1)
            {
                GameType.SetUp(815, 16, "Multiplayer\\Map1");
            }

            if (Session.SessionProperties[(int)SessionProperty.Map].Value == 2)
            {
                GameType.SetUp(815, 16, "Multiplayer\\Map2");
            }

            if (Session.SessionProperties[(int)SessionProperty.Map].Value == 3)
            {
                GameType.SetUp(815, 16, "Multiplayer\\Map3");
            }

            // The VoiceChat property is shown as a number with no check of its range.
            Voice.SetText("Chatting: " + Session.SessionProperties[(int)SessionProperty.VoiceChat].Value.ToString());

            // show the well
            Well.SetVisible(true);
        }
        /// <summary>
        /// Updates the wells
        /// </summary>
        private void UpdateWells()
        {
            // The selected picture goes only on the well at CurrentSelection. All four are reset
            // first, so a single well is shown as selected.
            Well1.ShowSecondImage = false;
            Well2.ShowSecondImage = false;
            Well3.ShowSecondImage = false;
            Well4.ShowSecondImage = false;

            if (CurrentSelection == 0) Well1.ShowSecondImage = true;
            if (CurrentSelection == 1) Well2.ShowSecondImage = true;
            if (CurrentSelection == 2) Well3.ShowSecondImage = true;
            if (CurrentSelection == 3) Well4.ShowSecondImage = true;
        }
        /// <summary>
        /// Runs each cycle through - updates UI logic.
        /// </summary>
        /// <param name="TimePassed">Time passed since last update is provided through this variable.</param>
        /// <returns>Returns true to stay in the current window, false otherwise.</returns>
        public override bool Update(float TimePassed)
        {
            UIMessageBox Box;

            // While the searching box counts down, every other step and all input wait. When the
            // count reaches zero the search starts on the next update, so the box is on screen
            // before the search begins.
            if (SearchBoxTimer > 0.0f)
            {
                SearchBoxTimer -= TimePassed;
                if (SearchBoxTimer <= 0.0f)
                {
                    Command = MultiplayerCommands.TriggerSearch;
                    SearchBoxTimer = 0.0f;
                }


                return true;
            }

            // trigger the searching box
            if (Command == MultiplayerCommands.TriggerSearchingBox)
            {
                // A sign-in change closes this window at the front of the list, Windows[0],
                // instead of searching with the old profile.
                if (UISystem.SignInChanged)
                {
                    UISystem.SignInChanged = false;
                    UISystem.Windows.RemoveAt(0);
                    return false;
                }

                // reload the background
                Background.SetPicture(Content.Load<Texture2D>("Multiplayer\\Background"));

                Well1.SetVisible(false);
                Well2.SetVisible(false);
                Well3.SetVisible(false);
                Well4.SetVisible(false);
                MoreDown.SetVisible(false);
                MoreUp.SetVisible(false);

                // The order matters: the next step in Update only runs once SearchBoxTimer has
                // counted down. Setting SearchBoxTimer to 1.0 here gives the box one second of
                // display before TriggerSearch runs.
                UISystem.ShowTimedMessage("Join Game:", "Searching for games to join...", 500.0f, TimedMessagePosition.Middle);
                Command = MultiplayerCommands.SearchWait;
                SearchBoxTimer = 1.0f;
                return true;
            }

            // searching - wait for results
            if (Searching)
            {
                // Look for incoming commands.
                if (Command == MultiplayerCommands.BuildWells)
                {
                    Searching = false;
                    Command = MultiplayerCommands.None;
                    UISystem.CloseTimedMessageBox();


                    // Found any servers?
                    if (availableSessions == null || availableSessions.Count == 0)
                    {
                        Box = new UIMessageBox("Join:", "No online sessions were found.", "Try Again", "Cancel", JoinBoxHandler);
                        UISystem.Windows.Insert(0, Box);
                    }
                    else
                    {
                        // A new result list always starts at the top with the first row selected,
                        // so old indexes can never point past the new list.
                        TopSelection = 0;
                        CurrentSelection = 0;
                        FillWells();
                        Background.SetPicture(Content.Load<Texture2D>("Multiplayer\\JoinBackground"));

                    }
                }
                return true;
            }

            // trigger the search
            if (Command == MultiplayerCommands.TriggerSearch)
            {
                if (UISystem.SignInChanged)
                {
                    UISystem.SignInChanged = false;
                    UISystem.Windows.RemoveAt(0);
                    return false;
                }

                // do it
                SessionToJoin = 0;
                Searching = true;
                availableSessions = null;
                Command = MultiplayerCommands.None;
                Callback(GUID, UIMessages.JoinGameBeginSearch, 0, 0);
                return true;
            }

            // only if not searching
            if (UISystem.InputSystem.BPressed(Controller) ||
                UISystem.InputSystem.BackPressed(Controller))
            {
                // Close the window
                UIPlayGameMenu.Command = UIPlayGameMenu.MultiplayerCommands.JoinClose;
                return false;
            }

            // Y starts the search again through the searching box, the same path the constructor
            // uses.
            if (UISystem.InputSystem.YPressed(Controller))
            {
                Command = MultiplayerCommands.TriggerSearchingBox;
                return true;
            }

            // Did the sign-in status change?
            if (UISystem.SignInChanged)
            {
                UISystem.SignInChanged = false;
                UISystem.Windows.RemoveAt(0);
                return false;
            }

            // Was the 'A' button, or Enter keys pressed?
            if (UISystem.InputSystem.APressed(Controller))
            {
                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
                // The index sent to the handler is absolute in availableSessions: TopSelection is
                // the first session shown and CurrentSelection is a row from 0 to 3. For example,
                // top 5 and row 2 join session 7.
                SessionToJoin = TopSelection + CurrentSelection;
                Callback(GUID, UIMessages.JoinGameStart, SessionToJoin, 0);
                UISystem.ShowTimedMessage("Join Game", "Attempting to connect to the selected online game.", 5000.0f, TimedMessagePosition.Middle);
                UIPlayGameMenu.Joining = true;
                return false;
            }
            // test for directions
            if (availableSessions != null)
            {
                if (availableSessions.Count > 0)
                {
                    // up
                    if (UISystem.InputSystem.HasDPadUpBeenPressedOnAnyController())
                    {
                        // On the top row, moving up scrolls the list instead of moving the row.
                        // The early return skips UpdateWells for this update.
                        if (CurrentSelection == 0)
                        {
                            if (TopSelection > 0)
                            {
                                TopSelection--;
                                FillWells();
                                UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                                Timer = UISystem.ANALOG_FREQUENCY;
                            }
                            return true;
                        }
                        CurrentSelection--;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                        Timer = UISystem.ANALOG_FREQUENCY;
                    }

                    // down
                    if (UISystem.InputSystem.HasDPadDownBeenPressedOnAnyController())
                    {
                        // On the bottom row, moving down scrolls the list by one while sessions
                        // remain below.
                        if (CurrentSelection == 3)
                        {
                            if (TopSelection + 4 < availableSessions.Count)
                            {
                                TopSelection++;
                                FillWells();
                                UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                                Timer = UISystem.ANALOG_FREQUENCY;
                            }
                            return true;
                        }
                        CurrentSelection++;
                        // The row does not move past the last session, which can happen when fewer
                        // than four sessions are shown.
                        if (TopSelection + CurrentSelection >= availableSessions.Count)
                        {
                            CurrentSelection--;
                        }
                        else
                        {
                            UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                            Timer = UISystem.ANALOG_FREQUENCY;
                        }
                        Timer = UISystem.ANALOG_FREQUENCY;
                    }

                    // Cycle the timer.
                    if (Timer > 0.0f)
                    {
                        Timer -= TimePassed;
                        if (Timer < 0.0f) Timer = 0.0f;
                    }
                    else
                    {
                        // up or down
                        // up
                        if (UISystem.InputSystem.IsLeftJoystickUpBeenPressedOnAnyController())
                        {
                            // This mirrors the D-pad up handling, but only runs after the repeat
                            // delay.
                            if (CurrentSelection == 0)
                            {
                                if (TopSelection > 0)
                                {
                                    TopSelection--;
                                    FillWells();
                                    UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                                    Timer = UISystem.ANALOG_FREQUENCY;
                                }
                                return true;
                            }
                            CurrentSelection--;
                            UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                            Timer = UISystem.ANALOG_FREQUENCY;
                        }

                        // down
                        if (UISystem.InputSystem.IsLeftJoystickDownBeenPressedOnAnyController())
                        {
                            // This mirrors the D-pad down handling, including the limit at the
                            // last session.
                            if (CurrentSelection == 3)
                            {
                                if (TopSelection + 4 < availableSessions.Count)
                                {
                                    TopSelection++;
                                    FillWells();
                                    UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                                    Timer = UISystem.ANALOG_FREQUENCY;
                                }
                                return true;
                            }
                            CurrentSelection++;
                            if (TopSelection + CurrentSelection >= availableSessions.Count)
                            {
                                CurrentSelection--;
                            }
                            else
                            {
                                UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                                Timer = UISystem.ANALOG_FREQUENCY;
                            }
                            Timer = UISystem.ANALOG_FREQUENCY;
                        }
                    }
                }
            }
            UpdateWells();


            return true;
        }
        /// <summary>
        /// Draw the UI
        /// </summary>
        /// <param name="TimePassed">Time passed since last draw.</param>
        public override void Draw(float TimePassed)
        {
            // Draw the components.
            UISystem.DrawBatch.Begin(SpriteBlendMode.AlphaBlend,
                       SpriteSortMode.Deferred,
                       SaveStateMode.SaveState);
            try
            {
                Background.Draw(UISystem.DrawBatch);
            }
            catch { }
            UISystem.DrawBatch.End();
        }
    }
}
