using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace UILibrary
{
    public class UISystem
    {
        // the rate windows fade at: a full fade takes 1 / FADE_SPEED seconds
        internal const float FADE_SPEED = 4.0f;
        // how far a stick must be pushed before a menu moves
        internal const float ANALOG_DEADZONE = 0.1f;
        // the seconds between menu moves while a stick is held
        internal const float ANALOG_FREQUENCY = 0.25f;
        // the size of one cell of a background grid texture, which is 4 cells wide
        internal const int GRID_SIZE = 16;

        // array of in game player information
        internal static PlayerInGameInfo[] PlayersInGameInfo = new PlayerInGameInfo[16];
        internal static String ErrorMessage = "";
        internal static bool IsNightTime = false;
        // the windows that are open
        internal static List<UIWindow> Windows;
        //SkyDome
        internal static UISkyDome Sky = null;

        internal static bool AllowDraw = true;

        // The network session - for public display in HUD
        public static NetworkSession CurrentNetworkSession = null;

        // leader board data - static so it can be accessed everywhere
        public static WorldStatsClass[] RankingData = new WorldStatsClass[4];
        public static bool IsTeamPlay = false;

        // has a UI that accepts input been drawn last
        public static bool HasInputFocus = false;

        // the list of fonts used
        public static List<SpriteFont> FontGlyphs = new List<SpriteFont>();

        // the XNA device to render with
        internal static GraphicsDevice Device = null;
        // the callback to go to
        internal static UIMessageHandler MainGameCallback;
        // the UISystems' content manager
        internal static ContentManager Content;
        // the terrain content manager
        internal static ContentManager TerrainContent;
        // the sound system
        internal static UISoundSystem SoundSystem = null;

        // the draw batch for the UI
        internal static SpriteBatch DrawBatch;

        // wizard data

        // a temporary place to put wizard data until it's needed
        public static WizardData TempWizardData = new WizardData();
        // the callback that the dialog's message handler will use
        internal static UIMessageHandler WizardMessageHandler;

        // a temporary message box that is timed
        internal static UITimedMessageBox TimedMessageBox = null;

        // the title safe texture
        private Texture2D TitleSafe = null;

        // the type of world location this is, must be set before loading a terrain
        internal static Options_GameType LocationType = Options_GameType.FreeFlight;
        // the HUD's map number, must be set to show the remaining number of crates
        internal static int MapNumber = 0;
        // the global settings' device
        internal static StorageDevice GlobalSettingsDevice = null;
        // show the title safe mask
        public static bool ShowTitleSafe = false;
        // the input system
        public static UIInputSystem InputSystem = null;
        // the active controller
        public static PlayerIndex ActiveController = PlayerIndex.One;
        // the player's data
        public static PlayerData CurrentPlayerData = new PlayerData();
        // the global gameplay data
        public static GlobalGameData CurrentGlobalGameData = new GlobalGameData();

        // the HUD
        internal static UIHud HUD = null;
        // the end of race score card
        internal static UIScoreCard RaceComplete = null;

        // when the sign in status changes
        internal static bool SignInChanged = false;

        // a white texture to darken the screen for UI's
        private Texture2D White = null;

        //are we allowed to update right now?
        private bool UpdateRunning = false;
        //are we allowed to draw right now?
        private bool DrawRunning = false;

        //The full screen to draw the texture on
        private Rectangle ScreenRect = new Rectangle(0, 0, 1280, 720);
        // screen darken color
        private Color DimColor = Color.Black;

        //Convert from a Vector3 Screen space (XYZ,0,1) (with 1 in the w to a ViewSpace (-x / x, -y / y, z/a_,1/a)
        private Matrix Convert = new Matrix(1, 0, 0, 1, 0, 0, -1, 1, 0, 1, 0, 1, 0, 0, 0, 1);

        /// <summary>
        /// Construct the UI Engine.
        /// </summary>
        /// <param name="cm"></param>
        /// <param name="gd"></param>
        public UISystem(ContentManager cm, GraphicsDevice gd)
        {
            Windows = new List<UIWindow>(10);
            // create the base directory for unmanaged content
            Content = new ContentManager(cm.ServiceProvider);
            Content.RootDirectory = "Content\\UILibrary";
            TerrainContent = new ContentManager(cm.ServiceProvider);
            TerrainContent.RootDirectory = "Content\\UILibrary\\Terrain";

            DrawBatch = new SpriteBatch(gd);

            // Fonts must be created before any window is built, since windows measure text through
            // FontGlyphs.
            CreateFont(Fonts.MessageBox, "Fonts\\Halloween32Outlined",0);
            CreateFont(Fonts.Halloween22, "Fonts\\Halloween22",0);
            CreateFont(Fonts.Halloween18, "Fonts\\Halloween18",0);
            InputSystem = new UIInputSystem();
            SoundSystem = new UISoundSystem();
            SoundSystem.Initialize();
            SoundSystem.SetSoundSystemStartValues(10, "Content\\UILibrary\\Audio\\UISounds");
            SoundSystem.RegisterSound((int)UILibrary.Sounds.ButtonClick, UILibrary.Sounds.ButtonClick.ToString());
            SoundSystem.RegisterSound((int)UILibrary.Sounds.Blip, UILibrary.Sounds.Blip.ToString());
            SoundSystem.RegisterSound((int)UILibrary.Sounds.AwardGot, UILibrary.Sounds.AwardGot.ToString());
            SoundSystem.RegisterSound((int)UILibrary.Sounds.AwardProgress, UILibrary.Sounds.AwardProgress.ToString());
            SoundSystem.RegisterSound((int)UILibrary.Sounds.Go, UILibrary.Sounds.Go.ToString());
            SoundSystem.RegisterSound((int)UILibrary.Sounds.Ready, UILibrary.Sounds.Ready.ToString());
            SoundSystem.RegisterSound((int)UILibrary.Sounds.BadBeeps, UILibrary.Sounds.BadBeeps.ToString());

            // load the default textures
            White = Content.Load<Texture2D>("White");

            // Device is assigned only after the sounds and textures above are loaded, so nothing
            // in that setup may read UISystem.Device.
            Device = gd;
            // hook up the signed in events
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(SignedInGamer_SignedIn);

            // set up the players in game info
            for (int i = 0; i < 16; i++)
            {
                PlayersInGameInfo[i] = new PlayerInGameInfo();
                PlayersInGameInfo[i].PlayerNumber = i;
                PlayersInGameInfo[i].IsPlaying = false;
            }

            // create the score data
            RankingData[0] = new WorldStatsClass();
            RankingData[1] = new WorldStatsClass();
            RankingData[2] = new WorldStatsClass();
            RankingData[3] = new WorldStatsClass();

            // add default data into warehouse lit mode
            if (RankingData[0].Data.Count < 20)
            {
                RankingData[0].Update("High Score 1", 190);
                RankingData[0].Update("High Score 2", 200);
                RankingData[0].Update("High Score 3", 210);
                RankingData[0].Update("High Score 4", 220);
                RankingData[0].Update("High Score 5", 230);
                RankingData[0].Update("High Score 6", 240);
                RankingData[0].Update("High Score 7", 250);
                RankingData[0].Update("High Score 8", 260);
                RankingData[0].Update("High Score 9", 270);
                RankingData[0].Update("High Score 10", 280);

                RankingData[0].Update("High Score 11", 190);
                RankingData[0].Update("High Score 12", 200);
                RankingData[0].Update("High Score 13", 210);
                RankingData[0].Update("High Score 14", 220);
                RankingData[0].Update("High Score 15", 230);
                RankingData[0].Update("High Score 16", 240);
                RankingData[0].Update("High Score 17", 250);
                RankingData[0].Update("High Score 18", 260);
                RankingData[0].Update("High Score 19", 270);
                RankingData[0].Update("High Score 20", 280);
            }

            // add default data into warehouse dark mode
            if (RankingData[1].Data.Count < 10)
            {
                RankingData[1].Update("High Score 1", 3000);
                RankingData[1].Update("High Score 2", 2750);
                RankingData[1].Update("High Score 3", 2500);
                RankingData[1].Update("High Score 4", 2250);
                RankingData[1].Update("High Score 5", 2000);
                RankingData[1].Update("High Score 6", 1750);
                RankingData[1].Update("High Score 7", 1500);
                RankingData[1].Update("High Score 8", 1400);
                RankingData[1].Update("High Score 9", 1200);
                RankingData[1].Update("High Score 10", 1000);
                RankingData[1].Sort();
            }

            // add default data into outside day mode
            if (RankingData[2].Data.Count < 10)
            {
                RankingData[2].Update("High Score 1", 3000);
                RankingData[2].Update("High Score 2", 2750);
                RankingData[2].Update("High Score 3", 2500);
                RankingData[2].Update("High Score 4", 2250);
                RankingData[2].Update("High Score 5", 2000);
                RankingData[2].Update("High Score 6", 1750);
                RankingData[2].Update("High Score 7", 1500);
                RankingData[2].Update("High Score 8", 1400);
                RankingData[2].Update("High Score 9", 1200);
                RankingData[2].Update("High Score 10", 1000);
            }

            // add default data into outside night mode
            if (RankingData[3].Data.Count < 10)
            {
                RankingData[3].Update("High Score 1", 3000);
                RankingData[3].Update("High Score 2", 2750);
                RankingData[3].Update("High Score 3", 2500);
                RankingData[3].Update("High Score 4", 2250);
                RankingData[3].Update("High Score 5", 2000);
                RankingData[3].Update("High Score 6", 1750);
                RankingData[3].Update("High Score 7", 1500);
                RankingData[3].Update("High Score 8", 1400);
                RankingData[3].Update("High Score 9", 1200);
                RankingData[3].Update("High Score 10", 1000);
            }

            // All four tables are sorted here whether or not they were seeded, so they start out
            // in rank order.
            RankingData[0].Sort();
            RankingData[1].Sort();
            RankingData[2].Sort();
            RankingData[3].Sort();
        }

        private void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            if (e.Gamer.PlayerIndex == ActiveController)
                SignInChanged = true;
        }

        private void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            if (e.Gamer.PlayerIndex == ActiveController)
                SignInChanged = true;
        }

        /// <summary>
        /// Opens a message box for any controller - will overwrite an already open message box
        /// </summary>
        /// <param name="Handler">Message Callback</param>
        /// <param name="Title">Message Box Title</param>
        /// <param name="Message">Message Box Message</param>
        /// <param name="OKText">Label for OK Button - default "OK"</param>
        /// <param name="CancelText">Label for Cancel Button - default null - no button</param>
        /// <returns></returns>
        public Guid OpenMessageBoxForAnyController(UIMessageHandler Handler, string Title, string Message, string OKText, string CancelText)
        {
            // Inserting at index 0 makes the box the front window, which takes input. The window
            // that was in front stays in the list underneath and resumes when the box is removed.
            UIMessageBox Window = new UIMessageBox(Title, Message, OKText, CancelText, Handler);
            // Windows.Insert(0, ...) followed by ResetControllers is the pattern every opener
            // uses. The reset keeps the press that opened the window from also acting on it.
            Windows.Insert(0, Window);
            InputSystem.ResetControllers();
            return Window.GUID;
        }

        /// <summary>
        /// Opens a message box for a specific controller - will overwrite an already open message box
        /// </summary>
        /// <param name="Controller">Controller to open the message box</param>
        /// <param name="Handler">Message Callback</param>
        /// <param name="Title">Message Box Title</param>
        /// <param name="Message">Message Box Message</param>
        /// <param name="OKText">Label for OK Button - default "OK"</param>
        /// <param name="CancelText">Label for Cancel Button - default null - no button</param>
        /// <returns></returns>
        public Guid OpenMessageBox(PlayerIndex Controller, UIMessageHandler Handler, string Title, string Message, string OKText, string CancelText)
        {
            UIMessageBox Window = new UIMessageBox(Controller, Title, Message, OKText, CancelText, Handler);
            Windows.Insert(0, Window);
            InputSystem.ResetControllers();
            return Window.GUID;
        }

        /// <summary>
        /// Updates the windows and UI, send 0 to have it up update itself.
        /// Returns a bool that should be used to block other game input if true.
        /// </summary>
        /// <param name="timepassed"></param>
        /// <returns></returns>
        public bool Update(float TimePassed)
        {
            // block updating for UI while the Guide is overlayed
            if (Guide.IsVisible)
            {
                // While the Guide is visible nothing updates, input focus is released and false is
                // returned, so the game must not treat false as "the UI is idle" for pause logic.
                HasInputFocus = false;
                return false;
            }

            // check to make sure the UpdateRunning variable isn't locked to try
            if (UpdateRunning)
                return false;

            UpdateRunning = true;
            // make sure that the HUD is always updated
            InputSystem.Update(TimePassed);
            if (HUD != null)
                HUD.Update(TimePassed);
            if (TimedMessageBox != null)
                TimedMessageBox.Update(TimePassed);
            if (RaceComplete != null)
                RaceComplete.Update(TimePassed);

            // With no windows open, the HUD, timed message and score card still update above, but
            // the UI does not claim input and the game keeps it.
            if (Windows.Count == 0)
            {
                HasInputFocus = false;
                UpdateRunning = false;
                return false;
            }
            // Only the front window, index 0, gets Update each frame and decides HasInputFocus.
            // Windows behind it are drawn but never updated, so a newly inserted window takes
            // input from the one it covers.
            HasInputFocus = Windows[0].Update(TimePassed);
            // Controller state is reset after the top window has read it, so the same press is not
            // seen again by the next window or the next call.
            InputSystem.ResetControllers();
            // SignInChanged stays set from the sign-in event until a frame in which a window is
            // open has been updated. That window is the one that sees it; with no window open the
            // flag carries over.
            SignInChanged = false;

            // unlock the updater
            UpdateRunning = false;

            return HasInputFocus;
        }

        /// <summary>
        /// Draws the UIs.
        /// </summary>
        /// <param name="TimePassed"></param>
        public void Draw(float TimePassed)
        {
            // AllowDraw turns off all UI drawing, including the HUD and score card, not just the
            // windows.
            if (!AllowDraw)
                return;

            if (DrawRunning)
                return;

            DrawRunning = true;

            if (HUD != null)
                HUD.Draw(TimePassed);
            if (RaceComplete != null)
                RaceComplete.Draw(TimePassed);

            // Windows are drawn back to front, from the last index down to 0, so the front window,
            // index 0, is painted over the others.
            for (int i = Windows.Count - 1; i >= 0; i--)
            {
                // An exception from one window's draw is swallowed so the rest of the stack still
                // draws. Because of that, DrawRunning is still cleared at the end of the method.
                try
                {
                    if (Windows[i].DimBefore)
                    {
                        DrawBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
                        // draw the white overlay
                        DimColor.A = (byte)(150.0f * Windows[i].FadeTimer);
                        DrawBatch.Draw(White, ScreenRect, DimColor);
                        DrawBatch.End();
                    }
                    Windows[i].Draw(TimePassed);
                }
                catch
                {
                }
            }

            // draw the timed message
            if (TimedMessageBox != null)
                TimedMessageBox.Draw(TimePassed);

            // draw the title safe mask
            if (ShowTitleSafe)
            {
                // The title safe texture is loaded the first time the mask is shown, not in the
                // constructor.
                if (TitleSafe == null)
                {
                    TitleSafe = Content.Load<Texture2D>("TitleSafe");
                }
                DrawBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
                DrawBatch.Draw(TitleSafe, Vector2.Zero, Color.White);
                DrawBatch.End();
            }
            DrawRunning = false;
        }

        public void AllowUIDraw(bool Allow)
        {
            AllowDraw = Allow;
        }

        /// <summary>
        /// Creates a UI font.
        /// </summary>
        /// <param name="Which">Enumeration indicating which font</param>
        /// <param name="FileName">XNA Sprite Glyph</param>
        /// <param name="Spacing">The amount to increase the XNA Sprite Glyph's spacing, makes font look more natural</param>
        public void CreateFont(Fonts Which, string FileName, int Spacing)
        {
            // The font list is padded with nulls up to the enum's value so the enum can be used
            // directly as an index. A font enum that is never created stays null, and
            // GetFontHeight or GetTextLength on it will throw.
            while ((int)Which >= FontGlyphs.Count)
                FontGlyphs.Add(null);
            FontGlyphs[(int)Which] = Content.Load<SpriteFont>(FileName);

            // don't throw exceptions for unknown characters
            FontGlyphs[(int)Which].DefaultCharacter = ' ';
            // Spacing is subtracted, so a positive value draws the glyphs closer together.
            FontGlyphs[(int)Which].Spacing -= Spacing;
        }

        public static int GetFontHeight(Fonts WhichFont)
        {
            return FontGlyphs[(int)WhichFont].LineSpacing;
        }

        public static int GetTextLength(Fonts WhichFont, string Text)
        {
            return (int)FontGlyphs[(int)WhichFont].MeasureString(Text).X;
        }

        /// <summary>
        /// Shows the TV title safe mask.
        /// If the mask was never loaded, it gets loaded.
        /// </summary>
        public void ShowTitleSafeMask(bool Show)
        {
            ShowTitleSafe = Show;
        }

        /// <summary>
        /// Opens a UI containing the game title.
        /// </summary>
        public Guid OpenTitleScreen(UIMessageHandler Handler)
        {
            CloseTimedMessageBox();
            SignInChanged = false;
            // close all other windows
            Windows.Clear();
            UITitleScreen Title = new UITitleScreen(Handler, Content);
            Windows.Insert(0, Title);
            InputSystem.ResetControllers();
            return Title.GUID;
        }

        /// <summary>
        /// Opens the pause menu.
        /// </summary>
        public Guid OpenPauseMenu(UIMessageHandler Handler, PlayerIndex Controller)
        {
            // ActiveController is changed here. The sign-in handlers and the wizard steps use
            // whichever controller opened the pause menu last.
            ActiveController = Controller;
            UIPauseMenu Menu = new UIPauseMenu(Handler, Controller);
            Windows.Insert(0, Menu);
            InputSystem.ResetControllers();
            return Menu.GUID;
        }

        /// <summary>
        /// Opens a flight plane select menu when in game
        /// </summary>
        public Guid OpenInGamePlaneSelection(UIMessageHandler Handler, PlayerIndex Controller)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Starts the game wizard.
        /// </summary>
        public Guid OpenWizard(UIMessageHandler Handler, PlayerIndex Controller)
        {
            SignInChanged = false;
            // The wizard starts from the map and game type saved in the player's data.
            TempWizardData.Location = CurrentPlayerData.GameMap;
            TempWizardData.GameType = CurrentPlayerData.GameType;
            UIPlayGameMenu originstep = new UIPlayGameMenu(Handler, Controller, Content);
            // StepWizard is static and routes every later step through this handler, so it must be
            // set before any step runs.
            WizardMessageHandler = Handler;
            ActiveController = Controller;
            Windows.Insert(0, originstep);
            InputSystem.ResetControllers();
            return originstep.GUID;
        }

        /// <summary>
        /// Shows an award to the player.
        /// </summary>
        /// <param name="WhichAward">1 - Express, 2 - Shipping, 3 - Crates, 4 - Wide Load, 5 - Heavy Load, 6 - Find the Way, 7 - Mission, 8 - Strong Arm, 9 - Speed Run, 10 - No Damage, 11 - Average, 12 - Ace</param>
        public void ShowTestAward(int WhichAward)
        {
            if ((WhichAward >= 1) && (WhichAward <= 12))
            {
            }
        }

        /// <summary>
        /// Moves the game wizard to the given step.
        /// </summary>
        /// <param name="NextStep"></param>
        internal static void StepWizard(int NextStep)
        {
            InputSystem.ResetControllers();

            // joining players skip the venue and option steps
            bool IsJoining = (TempWizardData.PlayGameMode == PlayGameModes.QuickMatch) || (TempWizardData.PlayGameMode == PlayGameModes.Join);

            // Each step inserts a new window on top instead of replacing the current one.
            switch (NextStep)
            {
                // Step 1 and any number not listed do nothing unless the number is 4.
                case 1:
                    break;
                case 2:
                    Windows.Insert(0, new UIPlayGameMenu(WizardMessageHandler, ActiveController, Content));
                    return;
                case 3:
                    if (!IsJoining)
                    {
                        Windows.Insert(0, new UIWizardVenueSetup(WizardMessageHandler, ActiveController, Content, UIWizardVenueSetup.VenueSetupMode.SinglePlayer));
                        return;
                    }
                    NextStep = 4;
                    break;
                case 5:
                    Windows.Insert(0, new UIWizardVenueSetup(WizardMessageHandler, ActiveController, Content, UIWizardVenueSetup.VenueSetupMode.HostPublicGame));
                    return;
                case 6:
                    Windows.Insert(0, new UIWizardVenueSetup(WizardMessageHandler, ActiveController, Content, UIWizardVenueSetup.VenueSetupMode.HostPrivateGame));
                    return;
                case 10:
                case 12:
                    if (!IsJoining)
                    {
                        Windows.Insert(0, new UIWizardGameOptions(WizardMessageHandler, ActiveController, Content, UIWizardGameOptions.VenueSetupMode.SinglePlayer));
                        return;
                    }
                    NextStep = 4;
                    break;
                case 11:
                    Windows.Insert(0, new UIWizardGameOptions(WizardMessageHandler, ActiveController, Content, UIWizardGameOptions.VenueSetupMode.HostPublicGame));
                    return;
            }

            // Reaching step 4 by any path saves the profile, then sends a start message for the
            // chosen mode. WizardFinished is always sent last, after that start message.
            if (NextStep == 4)
            {
                // the wizard is done, store the player's profile
                try
                {
                    // Reading the gamertag throws when no gamer is signed in on the active
                    // controller. The name then falls back to "Player".
                    CurrentPlayerData.PlayerName = Gamer.SignedInGamers[ActiveController].Gamertag;
                }
                catch
                {
                    CurrentPlayerData.PlayerName = "Player";
                }
                try
                {
                    // If the profile or its picture cannot be read, the previously stored icon is
                    // kept.
                    CurrentPlayerData.GamerIcon = Gamer.SignedInGamers[ActiveController].GetProfile().GamerPicture;
                }
                catch
                {
                }
                SavePlayerData();

                if (TempWizardData.PlayGameMode == PlayGameModes.Host)
                    WizardMessageHandler(Guid.Empty, UIMessages.StartHostPublic, 0, 0);
                if (TempWizardData.PlayGameMode == PlayGameModes.Join)
                    WizardMessageHandler(Guid.Empty, UIMessages.StartJoin, 0, 0);
                if (TempWizardData.PlayGameMode == PlayGameModes.QuickMatch)
                    WizardMessageHandler(Guid.Empty, UIMessages.StartQuickMatch, 0, 0);
                if (TempWizardData.PlayGameMode == PlayGameModes.Offline)
                    WizardMessageHandler(Guid.Empty, UIMessages.StartSinglePlayer, 0, 0);
                WizardMessageHandler(Guid.Empty, UIMessages.WizardFinished, 0, 0);
            }
        }

        /// <summary>
        /// increments an award progress amount by 1
        /// </summary>
        /// <param name="WhichAward">1 - Express, 2 - Shipping, 3 - Crates, 4 - Wide Load, 5 - Heavy Load, 6 - Find the Way, 7 - Mission, 8 - Strong Arm, 9 - Speed Run, 10 - No Damage, 11 - Average, 12 - Ace</param>
        public bool IncrementAwardProgress(int WhichAward, int HowMany)
        {
            return false;
        }

        /// <summary>
        /// increments an award progress amount by 1
        /// </summary>
        /// <param name="WhichAward">1 - Express, 2 - Shipping, 3 - Crates, 4 - Wide Load, 5 - Heavy Load, 6 - Find the Way, 7 - Mission, 8 - Strong Arm, 9 - Speed Run, 10 - No Damage, 11 - Average, 12 - Ace</param>
        internal static bool IncrementAwardProgress(int WhichAward)
        {
            return false;
        }

        /// <summary>
        /// saves the players' data to the default device
        /// </summary>
        public static void SavePlayerData()
        {
            // save the player's data
            if (!CurrentPlayerData.SaveCancelled && CurrentPlayerData.Device != null)
                CurrentPlayerData.Save(CurrentPlayerData.Device);
        }

        /// <summary>
        /// Opens the in-game HUD.
        /// </summary>
        public Guid OpenHUD(UIMessageHandler Handler)
        {
            // save the players data.
            SavePlayerData();

            // Only one HUD exists at a time. A second open returns the existing GUID and keeps its
            // original handler.
            if (HUD != null)
                return HUD.GUID;

            HUD = new UIHud(Handler);
            return HUD.GUID;
        }

        /// <summary>
        /// Opens the end of race score card.
        /// </summary>
        public Guid OpenRaceComplete(UIMessageHandler Handler, PlayerIndex Controller, bool IsOnline, bool IsHost)
        {
            // Every window is closed before the score card opens. A pause menu is sent
            // PauseMenuClosed first so the game can unpause. Other windows are dropped without a
            // message.
            while (Windows.Count > 0)
            {
                if (Windows[0] is UIPauseMenu)
                {
                    Windows[0].Callback(Windows[0].GUID, UIMessages.PauseMenuClosed, 0, 0);
                }
                Windows.RemoveAt(0);
            }
            CloseTimedMessageBox();
            RaceComplete = new UIScoreCard(Handler, Controller, false, IsOnline, IsHost);
            // initialize the race complete score card
            RaceComplete.UpdatePlayers(false);
            return RaceComplete.GUID;
        }

        /// <summary>
        /// Closes the in-game HUD.
        /// </summary>
        public void CloseHUD()
        {
            HUD = null;
        }

        /// <summary>
        /// Sets the score in the HUD - newscore is the score in 1/10ths of points.
        /// </summary>
        /// <param name="NewScore"></param>
        public void HUDSetScore(int NewScore)
        {
            if (HUD != null)
                HUD.SetScore(NewScore);
        }

        /// <summary>
        /// Sets the health amount in the HUD - newamount is the amount of health in 10ths of percent.
        /// </summary>
        /// <param name="NewAmount"></param>
        public void HUDSetHealth(int NewAmount)
        {
            if (HUD != null)
                HUD.SetHealth(NewAmount);
        }

        /// <summary>
        /// Sets the current lap in the HUD.
        /// </summary>
        /// <param name="NewAmount"></param>
        public void HUDSetLaps(int CurrentLap, int MaxLaps)
        {
            if (HUD != null)
                HUD.SetLaps(CurrentLap, MaxLaps);
        }

        /// <summary>
        /// Set the Bomb Count of a player
        /// </summary>
        /// <param name="HowMany"></param>
        public void HUDSetBombCount(int HowMany)
        {
            if (HUD != null)
                HUD.SetBombCount(HowMany);
        }

        /// <summary>
        /// Sets the amount of speed bonus to show on the HUD.
        /// </summary>
        /// <param name="HowMany"></param>
        public void HUDSetSpeedBonus(float HowMany)
        {
            if (HUD != null)
                HUD.SetSpeedBonus(HowMany);
        }

        /// <summary>
        /// Sets the height bonus to show on the HUD.
        /// </summary>
        /// <param name="HowMany"></param>
        public void HUDSetHeightBonus(float HowMany)
        {
            if (HUD != null)
                HUD.SetHeightBonus(HowMany);
        }

        /// <summary>
        /// Sets the amount of Old Spice to show in the HUD.
        /// </summary>
        /// <param name="HowMany"></param>
        public void HUDSetOldSpiceCount(int HowMany)
        {
            if (HUD != null)
                HUD.SetOldSpiceCount(HowMany);
        }

        /// <summary>
        /// Sets the Airspeed Meter.
        /// </summary>
        /// <param name="Amount"></param>
        /// <param name="Size"></param>
        public void HUDSetAirSpeedMeter(int Amount, float Size)
        {
            if (HUD != null)
                HUD.SetAirSpeedMeter(Amount, Size);
        }

        /// <summary>
        /// Sets the altitude meter.
        /// </summary>
        /// <param name="Amount"></param>
        /// <param name="Size"></param>
        public void HUDSetAltitudeMeter(int Amount, float Size)
        {
            if (HUD != null)
                HUD.SetAltitudeMeter(Amount, Size);
        }

        /// <summary>
        /// Sets the throttled meter.
        /// </summary>
        /// <param name="Size"></param>
        public void HUDSetThrottledMeter(float Size)
        {
            if (HUD != null)
                HUD.SetThrottleMeter(Size);
        }

        /// <summary>
        /// Sets the flaps meter.
        /// </summary>
        /// <param name="Amount"></param>
        public void HUDSetFlaps(float Amount)
        {
            if (HUD != null)
                HUD.SetFlaps(Amount);
        }

        /// <summary>
        /// Sets the game time.
        /// </summary>
        /// <param name="Minutes"></param>
        /// <param name="Seconds"></param>
        /// <param name="SubSeconds"></param>
        public void HUDSetTime(int Minutes, int Seconds, int SubSeconds)
        {
            if (HUD != null)
                HUD.SetTime(Minutes, Seconds, SubSeconds);
        }

        /// <summary>
        /// Set the time amount left in seconds in the end of race score card.
        /// </summary>
        /// <param name="HowMany"></param>
        public void EndSetTimeLeft(int HowMany)
        {
            if (RaceComplete != null)
                RaceComplete.SetTimeLeft(HowMany);
        }

        /// <summary>
        /// Set the score card as the host - so it can show the time.
        /// </summary>
        public void EndSetAsHost()
        {
            if (RaceComplete != null)
                RaceComplete.SetAsHost();
        }

        /// <summary>
        /// Close the score card.
        /// </summary>
        public void EndCloseRaceComplete()
        {
            RaceComplete = null;
        }

        /// <summary>
        /// Show a timed message box that will disappear
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="Title"></param>
        /// <param name="Message"></param>
        /// <param name="TimePeriod">in seconds</param>
        /// <param name="Position"></param>
        public bool ShowTimedMessage(int Key, string Title, string Message, float TimePeriod, TimedMessagePosition Position)
        {
            // Keys 1 to 24 show once per player profile and are recorded as shown. Any other key,
            // including 0, is shown every time and never recorded.
            if ((Key > 0) && (Key < 25))
            {
                if (CurrentPlayerData.TimedMessageShown[Key])
                {
                    return false;
                }
                CurrentPlayerData.TimedMessageShown[Key] = true;
            }

            // Only one timed message exists at a time. A new message replaces the text, duration
            // and position of the one on screen.
            if (TimedMessageBox == null)
            {
                TimedMessageBox = new UITimedMessageBox(Title, Message, TimePeriod, Position);
            }
            else
            {
                TimedMessageBox.ChangeMessage(Title, Message, TimePeriod, Position);
            }
            return true;
        }

        /// <summary>
        /// Show a timed message box that will disappear
        /// </summary>
        /// <param name="Title"></param>
        /// <param name="Message"></param>
        /// <param name="TimePeriod">in seconds</param>
        /// <param name="Position"></param>
        internal static void ShowTimedMessage(string Title, string Message, float TimePeriod, TimedMessagePosition Position)
        {
            if (TimedMessageBox == null)
            {
                TimedMessageBox = new UITimedMessageBox(Title, Message, TimePeriod, Position);
            }
            else
            {
                TimedMessageBox.ChangeMessage(Title, Message, TimePeriod, Position);
            }
        }

        /// <summary>
        /// close the timed message box.
        /// </summary>
        internal static void CloseTimedMessageBox()
        {
            TimedMessageBox = null;
        }

        /// <summary>
        /// Has the timed message box been shown already.
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public bool HasTimedMessageBeenShown(int Key)
        {
            // Keys outside 0 to 24 report as not shown.
            if ((Key < 0) || (Key > 24))
            {
                return false;
            }
            return CurrentPlayerData.TimedMessageShown[Key];
        }

        /// <summary>
        /// Loads the SkyDome.
        /// </summary>
        public void Load3D()
        {
            Sky = new UISkyDome();
            Sky.Load();
        }

        /// <summary>
        /// Draws the SkyDome.
        /// </summary>
        /// <param name="gt"></param>
        /// <param name="Projection"></param>
        /// <param name="View"></param>
        /// <param name="CameraPosition"></param>
        /// <param name="CameraLookat"></param>
        public void Draw3D(ref GameTime gt, ref Matrix Projection, ref Matrix View, ref Vector3 CameraPosition, ref Vector3 CameraLookat)
        {
            if (Sky != null)
                Sky.Draw(ref gt, ref Projection, ref View, ref CameraPosition);
        }

        /// <summary>
        /// Creates/recreates the terrain.
        /// </summary>
        /// <param name="Which"></param>
        public void CreateTerrain(int Which)
        {
        }

        /// <summary>
        /// Set the Lighting, the types of lights to use and the RenderState.
        /// </summary>
        /// <param name="Direction"></param>
        /// <param name="lColor"></param>
        /// <param name="Ambient"></param>
        public void SetLighting(ref Vector3 Direction, ref Vector4 lColor, ref Vector4 Ambient)
        {
        }

        /// <summary>
        /// Gets the height of the terrain at a certain location.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        public float GetTerrainHeightAt(float x, float z)
        {
            return 0.0f;
        }

        /// <summary>
        /// Returns True if the X,Y,Z Vector is on a road;
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool IsTerrainRoadAt(float x, float y)
        {
            return false;
        }

        /// <summary>
        /// Sets up the fields for the HUD
        /// </summary>
        /// <param name="Type"></param>
        public void SetHUDType(Options_GameType Type)
        {
            LocationType = Type;
        }

        /// <summary>
        /// Sets the map number
        /// </summary>
        /// <param name="Number"></param>
        public void HUDSetMapNumber(int Number)
        {
            MapNumber = Number;
        }

        /// <summary>
        /// Sets a player as active/inactive
        /// </summary>
        /// <param name="Player"></param>
        /// <param name="Active"></param>
        public void HUDSetPlayerActive(int Player, bool Active)
        {
            // The in-game info is stored even while no HUD is open, so a HUD opened later can show
            // it.
            PlayersInGameInfo[Player].IsActive = Active;
            if (HUD != null)
                HUD.SetPlayActive(Player, Active);
        }

        /// <summary>
        /// Sets the player's score
        /// </summary>
        /// <param name="Player"></param>
        /// <param name="Amount"></param>
        public void HUDSetPlayerScore(int Player, int Amount)
        {
            PlayersInGameInfo[Player].Score = Amount;
            if (HUD != null)
                HUD.SetPlayerScore(Player, Amount);
        }

        /// <summary>
        /// Sets the player's kills
        /// </summary>
        /// <param name="Player"></param>
        /// <param name="Amount"></param>
        public void HUDSetPlayerKills(int Player, int Amount)
        {
            PlayersInGameInfo[Player].Kills = Amount;
            if (HUD != null)
                HUD.SetPlayerKills(Player, Amount);
        }

        /// <summary>
        /// Sets a player's team; 0 for blue, 1 for green
        /// </summary>
        /// <param name="Player"></param>
        /// <param name="Which"></param>
        public void HUDSetPlayerTeam(int Player, int Which)
        {
            PlayersInGameInfo[Player].Team = Which;
            if (HUD != null)
                HUD.SetPlayerTeam(Player, Which);
        }

        /// <summary>
        /// For Team Play - show the team scores
        /// </summary>
        /// <param name="Blue"></param>
        /// <param name="Green"></param>
        public void HUDSetTeamScores(int Blue, int Green)
        {
            // Team 0 is blue and team 1 is green, matching HUDSetPlayerTeam.
            if (HUD != null)
            {
                HUD.SetTeamScore(0, Blue);
                HUD.SetTeamScore(1, Green);
            }
        }

        /// <summary>
        /// Sets the number of bombs dropped
        /// </summary>
        /// <param name="Player"></param>
        /// <param name="Amount"></param>
        public void HUDSetPlayerBombsDropped(int Player, int Amount)
        {
            PlayersInGameInfo[Player].BombsDropped = Amount;
        }

        /// <summary>
        /// Sets the number of bombs that hit
        /// </summary>
        /// <param name="Player"></param>
        /// <param name="Amount"></param>
        public void HUDSetPlayerBombsHit(int Player, int Amount)
        {
            PlayersInGameInfo[Player].BombsHit = Amount;
        }

        /// <summary>
        /// Sets the number of pickups
        /// </summary>
        /// <param name="Player"></param>
        /// <param name="Amount"></param>
        public void HUDSetPlayerPickups(int Player, int Amount)
        {
            PlayersInGameInfo[Player].Pickups = Amount;
        }

        /// <summary>
        /// Sets the number of crashes
        /// </summary>
        /// <param name="Player"></param>
        /// <param name="Amount"></param>
        public void HUDSetPlayerCrashes(int Player, int Amount)
        {
            PlayersInGameInfo[Player].Crashes = Amount;
        }

        /// <summary>
        /// For a race, show the lap counter
        /// </summary>
        /// <param name="Show"></param>
        public void HUDShowLapCounter(bool Show)
        {
        }

        /// <summary>
        /// Removes a player
        /// </summary>
        /// <param name="Player"></param>
        public void HUDRemovePlayer(int Player)
        {
            PlayersInGameInfo[Player].IsPlaying = false;
        }

        /// <summary>
        /// Clears out the player data for the HUD
        /// </summary>
        public void HUDRemoveAllPlayers()
        {
            for (int i = 0; i < 16; i++)
                PlayersInGameInfo[i].IsPlaying = false;
        }

        /// <summary>
        /// Show a step in the countdown to the start off the game.
        /// 3 = GO
        /// 2 = READY
        /// 1 = 3
        /// 0 = 2
        /// -1 = 1
        /// Makes the HUD show the countdown arrows, and clears the end of race score card
        /// </summary>
        /// <param name="Step"></param>
        public void HUDSetStartCounter(int Step)
        {
            if (HUD != null)
                HUD.SetCounter(Step);
        }

        /// <summary>
        /// Shows a notification for a target hit
        /// </summary>
        /// <param name="ScoreAmount"></param>
        public void HUDShowTargetNotification(int ScoreAmount)
        {
            if (HUD != null)
                HUD.ShowTargetNotification(ScoreAmount);
        }

        /// <summary>
        /// Shows a notification for a balloon pop
        /// </summary>
        /// <param name="ScoreAmount"></param>
        public void HUDShowBalloonNotification(int ScoreAmount)
        {
            if (HUD != null)
                HUD.ShowBalloonNotification(ScoreAmount);
        }

        /// <summary>
        /// Adds a player to the game for HUD purposes
        /// </summary>
        /// <param name="Player"></param>
        /// <param name="Gamertag"></param>
        public void HUDAddPlayer(int Player, string Gamertag, Texture2D GamerIcon, int AwardNumber, bool LocalPlayer)
        {
            // add the player into the list
            PlayersInGameInfo[Player].IsPlaying = true;
            PlayersInGameInfo[Player].IsLocalPlayer = LocalPlayer;
            PlayersInGameInfo[Player].PlayerNumber = Player;
            PlayersInGameInfo[Player].Name = Gamertag;
            PlayersInGameInfo[Player].Score = 0;
            PlayersInGameInfo[Player].Kills = 0;
            // Players with no gamer picture get the NoIcon texture in the in-game info. The HUD is
            // still handed the original null.
            if (GamerIcon == null)
                PlayersInGameInfo[Player].GamerIcon = Content.Load<Texture2D>("HUD\\NoIcon");
            else
                PlayersInGameInfo[Player].GamerIcon = GamerIcon;
            if (HUD != null)
                HUD.AddPlayer(Player, Gamertag, GamerIcon, AwardNumber, LocalPlayer);
            // A local player's gamertag also becomes the saved player name.
            if (LocalPlayer) 
            {
                CurrentPlayerData.PlayerName = Gamertag;
            }
        }

        /// <summary>
        /// load the terrain
        /// </summary>
        /// <param name="Which">the terrain number to load - starts a 1</param>
        public void LoadTerrain(int Which)
        {
        }

        /// <summary>
        /// Sets or clears the shadow map.
        /// </summary>
        /// <param name="shadowViewProjection"></param>
        /// <param name="shadowTexture"></param>
        public void Set_ShadowMap(ref Matrix shadowViewProjection, Texture2D shadowTexture)
        {
        }

        /// <summary>
        /// Set the storage device for the global settings/high scores
        /// </summary>
        /// <param name="sdevice"></param>
        public void SetGlobalSettingsDevice(StorageDevice sdevice)
        {
            GlobalSettingsDevice = sdevice;
            // Loading from the device replaces the defaults built in the constructor. The tables
            // are then topped up whenever a loaded table has fewer than 10 entries.
            CurrentGlobalGameData = GlobalGameData.Load(GlobalSettingsDevice);
            // The volumes are applied as soon as the global data is loaded, so changes stored in
            // it take effect without a restart.
            SoundSystem.SetVolume("Music", CurrentGlobalGameData.MusicVolume);
            SoundSystem.SetVolume("Default", CurrentGlobalGameData.SoundEffectVolume);
            // Index 0 is warehouse lit, 1 warehouse dark, 2 outside day and 3 outside night. The
            // same order is used everywhere RankingData is indexed.
            RankingData[0] = WorldStatsClass.Load(0);
            RankingData[1] = WorldStatsClass.Load(1);
            RankingData[2] = WorldStatsClass.Load(2);
            RankingData[3] = WorldStatsClass.Load(3);

            // add default data into warehouse lit mode
            if (RankingData[0].Data.Count < 10)
            {
                RankingData[0].Update("High Score 1", 190);
                RankingData[0].Update("High Score 2", 200);
                RankingData[0].Update("High Score 3", 210);
                RankingData[0].Update("High Score 4", 220);
                RankingData[0].Update("High Score 5", 230);
                RankingData[0].Update("High Score 6", 240);
                RankingData[0].Update("High Score 7", 250);
                RankingData[0].Update("High Score 8", 260);
                RankingData[0].Update("High Score 9", 270);
                RankingData[0].Update("High Score 10", 280);
                RankingData[0].Sort();
            }

            // add default data into warehouse dark mode
            if (RankingData[1].Data.Count < 10)
            {
                RankingData[1].Update("High Score 1", 3000);
                RankingData[1].Update("High Score 2", 2750);
                RankingData[1].Update("High Score 3", 2500);
                RankingData[1].Update("High Score 4", 2250);
                RankingData[1].Update("High Score 5", 2000);
                RankingData[1].Update("High Score 6", 1750);
                RankingData[1].Update("High Score 7", 1500);
                RankingData[1].Update("High Score 8", 1400);
                RankingData[1].Update("High Score 9", 1200);
                RankingData[1].Update("High Score 10", 1000);
                RankingData[1].Sort();
            }

            // add default data into outside day mode
            if (RankingData[2].Data.Count < 10)
            {
                RankingData[2].Update("High Score 1", 3000);
                RankingData[2].Update("High Score 2", 2750);
                RankingData[2].Update("High Score 3", 2500);
                RankingData[2].Update("High Score 4", 2250);
                RankingData[2].Update("High Score 5", 2000);
                RankingData[2].Update("High Score 6", 1750);
                RankingData[2].Update("High Score 7", 1500);
                RankingData[2].Update("High Score 8", 1400);
                RankingData[2].Update("High Score 9", 1200);
                RankingData[2].Update("High Score 10", 1000);
                RankingData[2].Sort();
            }

            // add default data into outside night mode
            if (RankingData[3].Data.Count < 10)
            {
                RankingData[3].Update("High Score 1", 3000);
                RankingData[3].Update("High Score 2", 2750);
                RankingData[3].Update("High Score 3", 2500);
                RankingData[3].Update("High Score 4", 2250);
                RankingData[3].Update("High Score 5", 2000);
                RankingData[3].Update("High Score 6", 1750);
                RankingData[3].Update("High Score 7", 1500);
                RankingData[3].Update("High Score 8", 1400);
                RankingData[3].Update("High Score 9", 1200);
                RankingData[3].Update("High Score 10", 1000);
                RankingData[3].Sort();
            }
        }

        /// <summary>
        /// get the players' data device
        /// </summary>
        /// <returns></returns>
        public StorageDevice GetPlayersDevice()
        {
            // Returns null when the player has not chosen a storage device.
            if (CurrentPlayerData == null)
                return null;
            return CurrentPlayerData.Device;
        }

        /// <summary>
        /// Sets the status of the quick match request
        /// </summary>
        /// <param name="Succeeded"></param>
        public void SetQuickMatchStatus(bool Succeeded)
        {
            if (Succeeded)
            {
                // The result is posted as a static command on the menu class and picked up when
                // that window next updates. Update(0) does this immediately unless an update is
                // already running.
                UIPlayGameMenu.Command = UIPlayGameMenu.MultiplayerCommands.QuickMatchSuccess;
            }
            else
            {
                UIPlayGameMenu.Command = UIPlayGameMenu.MultiplayerCommands.QuickMatchFail;
            }
            Update(0);
        }

        /// <summary>
        /// set the host game status
        /// </summary>
        /// <param name="Succeeded"></param>
        public void SetHostGameStatus(bool Succeeded)
        {
            if (Succeeded)
            {
                UIWizardGameOptions.Command = UIWizardGameOptions.VenueSetupCommands.HostSuccess;
            }
            else
            {
                UIWizardGameOptions.Command = UIWizardGameOptions.VenueSetupCommands.HostFail;
            }
            Update(0);
        }

        /// <summary>
        /// set the join status
        /// </summary>
        /// <param name="Succeeded"></param>
        public void SetJoinStatus(bool Succeeded)
        {
            if (Succeeded)
            {
                UIPlayGameMenu.Command = UIPlayGameMenu.MultiplayerCommands.JoinSuccess;
            }
            else
            {
                UIPlayGameMenu.Command = UIPlayGameMenu.MultiplayerCommands.JoinFailed;
            }
            Update(0);
        }

        /// <summary>
        /// set the Join Results
        /// </summary>
        /// <param name="Sessions"></param>
        public void SetJoinResults(AvailableNetworkSessionCollection Sessions)
        {
            // Join results are not followed by an Update call. The join window reads them on its
            // next regular update.
            UIMultiplayerJoin.availableSessions = Sessions;
            UIMultiplayerJoin.Command = UIMultiplayerJoin.MultiplayerCommands.BuildWells;
            ErrorMessage = "Got Join Results!";
        }

        /// <summary>
        /// show the user they are getting too far away from the crates
        /// </summary>
        public void HUDShowTooHighNotification()
        {
            if (HUD != null)
                HUD.ShowTooHighNotification();
        }

        public void HUDShowRangeWarningNotification()
        {
            if (HUD != null)
                HUD.ShowOutOfRangeWarningNotification();
        }

        public void HUDShowLostControlNotification()
        {
            if (HUD != null)
                HUD.ShowLostControlNotification();
        }

        public void SetPlayersHighScore(string GamerTag, float WarehouseLitScore, float WarehouseDarkScore, float OutdoorDaytimeScore, float OutdoorNighttimeScore)
        {
            if (WarehouseLitScore > 0.0f)
            {
                RankingData[0].Update(GamerTag, WarehouseLitScore);
                RankingData[0].Sort();
            }
            if (WarehouseDarkScore > 0.0f)
            {
                RankingData[1].Update(GamerTag, WarehouseDarkScore);
                RankingData[1].Sort();
            }
            if (OutdoorDaytimeScore > 0.0f)
            {
                RankingData[2].Update(GamerTag, OutdoorDaytimeScore);
                RankingData[2].Sort();
            }
            if (OutdoorNighttimeScore > 0.0f)
            {
                RankingData[3].Update(GamerTag, OutdoorNighttimeScore);
                RankingData[3].Sort();
            }
        }

        /// <summary>
        /// get the players high score in warehouse lit mode
        /// </summary>
        /// <param name="GamerTag"></param>
        /// <returns></returns>
        public float GetPlayersWarehouseLitHighScore(string GamerTag)
        {
            return RankingData[0].GetGamertagsScore(GamerTag);
        }

        /// <summary>
        /// get the players high score in warehouse dark mode
        /// </summary>
        /// <param name="GamerTag"></param>
        /// <returns></returns>
        public float GetPlayersWarehouseDarkHighScore(string GamerTag)
        {
            return RankingData[1].GetGamertagsScore(GamerTag);
        }

        /// <summary>
        /// get the players high score in outdoor daytime mode
        /// </summary>
        /// <param name="GamerTag"></param>
        /// <returns></returns>
        public float GetPlayersOutdoorDaytimeHighScore(string GamerTag)
        {
            return RankingData[2].GetGamertagsScore(GamerTag);
        }

        /// <summary>
        /// get the players high score in outdoor nighttime mode
        /// </summary>
        /// <param name="GamerTag"></param>
        /// <returns></returns>
        public float GetPlayersOutdoorNighttimeHighScore(string GamerTag)
        {
            return RankingData[3].GetGamertagsScore(GamerTag);
        }

        /// <summary>
        /// show a player is earning an award
        /// </summary>
        /// <param name="WhichAward"></param>
        /// <param name="PlayerName"></param>
        public void ShowAward(int WhichAward, string PlayerName)
        {
        }

        /// <summary>
        /// get the player's favorite award
        /// </summary>
        public int GetPlayersFavoriteAward()
        {
            if (CurrentPlayerData == null)
                return 0;
            return CurrentPlayerData.FavoriteAward;
        }

        /// <summary>
        /// set the players favorite award
        /// </summary>
        /// <param name="WhichPlayer"></param>
        /// <param name="WhichAward"></param>
        public void SetPlayersFavoriteAward(int WhichPlayer, int WhichAward)
        {
        }

        /// <summary>
        /// get the players' data int
        /// </summary>
        /// <param name="Which">the number of the int - 0 or more</param>
        /// <returns></returns>
        public int GetPlayersDataInt(int Which)
        {
            // Only five data ints exist, 0 to 4. Reads outside that range return 0, and writes
            // outside it are ignored.
            if ((Which >= 0) && (Which < 5))
            {
                return CurrentPlayerData.DataInts[Which];
            }
            return 0;
        }

        /// <summary>
        /// sets the data int for the players
        /// </summary>
        /// <param name="Which"></param>
        /// <param name="Data"></param>
        public void SetPlayersDataInt(int Which, int Data)
        {
            if ((Which >= 0) && (Which < 5))
            {
                CurrentPlayerData.DataInts[Which] = Data;
            }
        }

        public void IncrementPlayersDataInt(int Which)
        {
            if ((Which >= 0) && (Which < 5))
            {
                CurrentPlayerData.DataInts[Which]++;
            }
        }

        // callback to start the change venue dialogs
        private void StartChangeVenueMessageBoxHandler(Guid WindowGUID, UIMessages Message, int Data1, int Data2)
        {
            // On cancel the game is told to unpause. On OK it is told the venue change started,
            // and the venue setup opens in RaceEnd mode using MainGameCallback.
            if (Message == UIMessages.MB_Cancel)
            {
                // send event to game to unpause
                MainGameCallback(Guid.Empty, UIMessages.InGameVenueSelectCanceled, 0, 0);
            }
            if (Message == UIMessages.MB_OK)
            {
                // send event to game "we are beginning venue change select"
                MainGameCallback(Guid.Empty, UIMessages.InGameVenueSelectComfirmed, 0, 0);
                UIWizardVenueSetup originstep = new UIWizardVenueSetup(MainGameCallback, ActiveController, Content, UIWizardVenueSetup.VenueSetupMode.RaceEnd);
                // make the game wizard the active window
                Windows.Insert(0, originstep);
            }
        }

        /// <summary>
        /// provides message boxes to change the venue in game
        /// </summary>
        /// <param name="Callback">the callback to call with the new type/mapnumber</param>
        /// <param name="Controller">the controller opening the dialog</param>
        public void StartInGameVenueSelect(UIMessageHandler Callback, PlayerIndex Controller)
        {
            // set the callback so the center callback doesn't change
            MainGameCallback = Callback;
            // set the controller to use
            ActiveController = Controller;
            OpenMessageBox(Controller, new UIMessageHandler(StartChangeVenueMessageBoxHandler), "Change Map", "Are you sure you want to change the current map?", "Yes", "No");
        }

        /// <summary>
        /// For the host only - set the team mode
        /// </summary>
        /// <param name="TeamMode"></param>
        public void SetTeamMode(bool TeamMode)
        {
            IsTeamPlay = TeamMode;
            if (HUD != null)
            {
                HUD.UpdateTeamPlay();
            }
        }

        /// <summary>
        /// sets the sky to night status
        /// </summary>
        /// <param name="IsNight"></param>
        public void SetSkyToNight(bool IsNight)
        {
            // The public and internal night setters do the same work, so the sky and HUD always
            // follow IsNightTime together.
            IsNightTime = IsNight;
            if (Sky != null)
            {
                Sky.SetSkyToNight(IsNight);
            }
            if (HUD != null)
            {
                HUD.SetToNight(IsNight);
            }
        }

        /// <summary>
        /// sets the sky to night status
        /// </summary>
        /// <param name="IsNight"></param>
        internal static void SetToNight(bool IsNight)
        {
            IsNightTime = IsNight;
            if (Sky != null)
            {
                Sky.SetSkyToNight(IsNight);
            }
            if (HUD != null)
            {
                HUD.SetToNight(IsNight);
            }
        }

        /// <summary>
        /// Allows the game to set the "battery level" of the hud
        /// </summary>
        /// <param name="Amount"></param>
        public void HUDSetBatteryPower(float Amount)
        {
            if (HUD != null)
                HUD.SetBatteryPower(Amount);
        }

        /// <summary>
        /// Allows the game to see if the scorecard is open
        /// </summary>
        /// <returns></returns>
        public bool HUDIsScoreCardOpen()
        {
            // With no HUD, the score card is reported closed.
            if (HUD == null)
            {
                return false;
            }
            return HUD.IsScoreCardOpen();
        }
    }
}
