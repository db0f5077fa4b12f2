using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework.Storage;

namespace UILibrary
{
    #region Fonts
    /// <summary>
    /// Used to find specific font classes
    /// </summary>
    public enum Fonts
    {
        MessageBox = 1,
        Halloween22 = 2,
        Halloween18 = 3,    
    }
    #endregion

    #region Message Types
    /// <summary>
    /// Used to track gameplay parameters when the player starts a session
    /// </summary>
    public enum PlayGameModes
    {
        Offline,            // No network connection, just a local game
        QuickMatch,         // Search for a random network game using a default, pre-defined game mode
        Host,               // Host a network game using public or private game settings
        Join,               // Search for a game using any prefered game settings
        MAX
    };



    /// <summary>
    /// Used to track gameplay parameters when the player starts a session
    /// </summary>
    public enum Options_GameType
    {
        FreeFlight,         // No objective, just pleasure flying
        Race,               // Fly around the checkpoints
        Pickups,            // Attempt to grab the pickups before anyone else
        BombDrop            // Complete a bombing run
    };

    /// <summary>
    /// Selections made in the Wizard screen
    /// </summary>
    public struct WizardData
    {
        /// <summary>
        /// These are stored as ints rather than enums. GameType is the game type picker's choice:
        /// 0 FFA8, 1 FFA16, 2 Team8, 3 Team16.
        /// </summary>
        public int Location;
        public int GameType;
        public PlayGameModes PlayGameMode;
    }

    #region Message Handlers

    /// <summary>
    /// Used to capture user-prompt messages and back out commands
    /// </summary>
    public delegate void UIMessageHandler(Guid WindowGUID, UIMessages Message, int Data1, int Data2);

    /// <summary>
    /// Used to track storage device changes
    /// </summary>
    public delegate void UIDeviceMessage(StorageDevice NewDevice);

    /// <summary>
    /// List of UI window events
    /// </summary>
    public enum UIMessages
    {
        None,                               // No event
        
        // General Messages used by dialog boxes
        MB_OK,                              // User wants to say Ok
        MB_Cancel,                          // User wants to back out

        // Pause Screen
        ExitGameRequested,                  // Exit was selected from the Pause Menu on the game screen
        StartGameRequested,                 // Start was selected from the Pause Menu on the game screen
        ExitToTitleRequested,               // Player wants to end the game and back out to the title screen
        RestartLevelRequested,              // Player wants to restart the game
        PauseMenuClosed,                    // The pause menu was closed

        // Wizard
        WizardPlaneTextureSetChanged,       // The Wizard changed the plane set
        WizardPlaneModelChanged,            // The wizard changed the model type
        WizardPlaneSelectionFinished,       // The plane selection is done
        InGamePlaneSelectionFinished,       // The new plane selection was sent from the menu, but not finished until after game restarts
        WizardPlaneSelectionStarted,        // The wizard start marker
        WizardVenueSelectionStarted,        // Wizard started the venue selection process
        WizardVenueSelectionFinished,       // Wizard finished the venue selection process
        WizardGameModeSelectionStarted,     // The Wizard changed the game type
        WizardGameModeSelectionFinished,    // Wizard finished the game type selection process
        WizardLocationChanged,              // Wizard changed the area to fly at
        WizardLocationLevelChanged,         // Wizard changed the specific level of the area to fly at
        WizardFinished,                     // Wizard is finished
        
        // Quick Match
        QuickMatchStartSearch,              // Quick match started a network search, the menu can start a wait timer
        QuickMatchStartGame,                // Quick match displayed the game settings to the user and is ready to begin playing

        // System Link Mode
        UseSystemLink,                      // The player wants to search the Xbox LAN network instead of Xbox Live

        // Host Game
        UsePlayerMatch,                     // The player wants to search Xbox Live
        HostGamePublicRequested,            // The Host wants to host a public locally networked game
        HostGamePrivateRequested,           // The Host wants to host a private locally networked game
        HostStartGame,                      // The host has indicated to start the game

        // Join Game
        JoinGameStart,                      // The Join Game screen is activated, use this to reset search pointers
        JoinGameBeginSearch,                // The Join Game screen is activated, start a new search

        // Main Menu
        StartSinglePlayer,                  // Use selected single player mode
        StartHostPublic,                    // Use selected host public mode
        StartHostPrivate,                   // Use selected host private mode
        StartQuickMatch,                    // User selected Quick Match mode
        StartJoin,                          // Use selected join mode

        // Options Screen
        OptionsScreenStarted,               // Let upstream receivers know that the player is in the Options Screen
        /// <summary>
        /// Listed among the options messages even though it belongs to the race-end screen.
        /// </summary>
        RaceEndPlayerReady,                 // The player was ready to play again
        OptionsScreenFinished,              // The player is done making software changes
        OptionsScreenMusicOn,               // The player turned on the music
        OptionsScreenMusicOff,              // The player turned off the music
        OptionsScreenSoundOn,               // The player turned on sound
        OptionsScreenSoundOff,              // The player turned off sound
        OptionsScreenVibrateOn,             // The player wants to turn on vibration
        OptionsScreenVibrateOff,            // The player wants to turn off vibration
        OptionsScreenSwapSticksOn,          // The player wants to swap the sticks
        OptionsScreenSwapSticksOff,         // The player wants to put the sticks back normal
        OptionsScreenSwapRightYAxisOn,      // The player wants to invert the Y axis on the right stick
        OptionsScreenSwapRightYAxisOff,     // The player wants to use Y normal
        OptionsScreenMusicVolumeChanged,    // The player changed the music volume
        OptionsScreenSoundVolumeChanged,    // The player changed the sound effect volume
        OptionsScreenSensitivityChanged,    // The player changed the Thumbstick sensitivity
        OptionsScreenBrightnessChanged,     // The player changed the game brightness

        // Player Saved Data
        PlayerSavedDataChanged,             // Some setting in the save game system has changed

        // The Race has finished
        RaceCompletePlayAgain,             // Play again was pressed on the score screen
        RaceCompleteScoreSkipped,          // The score screen is skipped
        RaceCompleteNewLocation,           // The fly new location button was pressed

        // Handles the sign in status update
        SignInFinished,                     // The user completed the sign-in process

        // Buy Me Screen Window
        BuyMeScreenClosed,                  // The user clicked the ok buttton

        // A new player award record has pushed and appeared at index 0
        FavoriteAwardChanged,              // The players favorite award changed

        // A flight request was made from the InGame window
        InGameVenueSelectCanceled,          // Back was selected on the Venue selection screen
        InGameVenueSelectComfirmed,         // A new game was confirmed

        // Match Maker
        FreeForAll8PlayersSelected,
        FreeForAll16PlayersSelected,
        Team8PlayersSelected,
        Team16PlayersSelected,
    }

    #endregion

    #endregion


    #region Sound FX

    // Defines what order the sound data will be scanned in, based
    // on hard-coded values in UISoundSystem. Used to manually pick
    // an effect without searching by name.
    enum Sounds
    {
        ButtonClick = 0,
        Blip = 1,
        AwardGot = 2,
        AwardProgress = 3,
        Go = 4,
        Ready = 5,
        BadBeeps = 6
    }

    // A stub for the XACT engine sound play cue
    struct SoundData
    {
        public string CueName;
        public Microsoft.Xna.Framework.Audio.Cue LastPlayedCue;
        public bool Is3D;
        public Microsoft.Xna.Framework.Audio.AudioEmitter Emitter;
    }

    // A stub for the XACT engine sound play cue, plus
    // a 3D object that is positioned in the world
    struct SoundData3D
    {
        public Microsoft.Xna.Framework.Audio.Cue PlayCue;
        public Microsoft.Xna.Framework.Audio.AudioEmitter Emitter;
    }
    #endregion

    #region Title Menu
    /// <summary>
    /// These values are used as indexes into the session properties, so Version must stay at 0, and
    /// Unused holds its slot so that the later values keep their positions.
    /// </summary>
    internal enum SessionProperty
    {
        Version = 0,
        Unused,
        Time,
        Map,
        Mode,
        VoiceChat,
    }
    #endregion

    #region GameSession
    /// <summary>
    /// Screen positions for timed messages
    /// </summary>
    public enum TimedMessagePosition
    {
        Top,
        Middle,
        Bottom
    }

    #endregion
}
