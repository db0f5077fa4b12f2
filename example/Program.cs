/*
 * Drives UILibrary's UISystem from console lines that name a button, "end" or "quit". RunFrames
 * presses each button on pad One and then updates and draws 62 frames. Handler logs and queues
 * each message UISystem sends, and Answer drains that queue after every frame by opening windows
 * or starting play. After the frames, the logged messages and the last frame's visible draws are
 * printed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using UILibrary;

namespace Example
{
    /// <summary>
    /// Does the game's part for UILibrary on the XNA stand-in: pad One's buttons come from standard
    /// input, one command a line, and each command prints the messages the game received and what
    /// the last frame drew.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Keys are lowercase because Main trims and lowercases each line before the lookup; the
        /// keys also make up the help line.
        /// </summary>
        static readonly Dictionary<string, Buttons> ButtonWords = new Dictionary<string, Buttons>
        {
            { "a", Buttons.A }, { "b", Buttons.B }, { "x", Buttons.X }, { "y", Buttons.Y },
            { "start", Buttons.Start }, { "back", Buttons.Back },
            { "up", Buttons.DPadUp }, { "down", Buttons.DPadDown }, { "left", Buttons.DPadLeft }, { "right", Buttons.DPadRight },
            { "lb", Buttons.LeftShoulder }, { "rb", Buttons.RightShoulder },
        };

        /// <summary>
        /// RunFrames clears Drawn before each Draw, so after its loop this holds only the last
        /// frame's draws.
        /// </summary>
        static GraphicsDevice Device = new GraphicsDevice();
        static UISystem UI;
        static List<string> Received = new List<string>();
        /// <summary>
        /// Messages wait here until the end of the frame they arrived in; only the message and
        /// Data1 are kept.
        /// </summary>
        static Queue<Tuple<UIMessages, int>> ToAnswer = new Queue<Tuple<UIMessages, int>>();
        /// <summary>
        /// ExitGameRequested clears this. The frame loop and the input loop both test it, so no
        /// further frame starts after the current one.
        /// </summary>
        static bool Running = true;
        /// <summary>
        /// True from StartPlay until "end" or ExitToTitleRequested; only then may Start open the
        /// pause menu.
        /// </summary>
        static bool Racing = false;

        static void Main(string[] args)
        {
            UI = new UISystem(new ContentManager(new GameServiceContainer()), Device);
            // Pad One starts with nothing held, before the first Update reads it.
            SetPad();
            // The shown Guide completes the selector at once and calls back before returning, so
            // the settings device is set before the title screen opens.
            Guide.BeginShowStorageDeviceSelector(result => UI.SetGlobalSettingsDevice(Guide.EndShowStorageDeviceSelector(result)), null);
            UI.OpenTitleScreen(Handler);
            RunFrames(null);

            string Line;
            // Ends at end of input, where ReadLine gives null, or once Running is false.
            while (Running && (Line = Console.ReadLine()) != null)
            {
                string Command = Line.Trim().ToLowerInvariant();
                if (Command == "quit")
                    break;
                if (Command == "end")
                {
                    // Racing is cleared first, so a later Start cannot open the pause menu over
                    // the race-complete window.
                    Racing = false;
                    UI.OpenRaceComplete(Handler, PlayerIndex.One, false, false);
                    RunFrames(null);
                }
                else if (ButtonWords.ContainsKey(Command))
                    RunFrames(ButtonWords[Command]);
                else
                    Console.WriteLine("? buttons: " + string.Join(" ", ButtonWords.Keys) + ", end, quit");
            }
        }

        static void SetPad(params Buttons[] Held)
        {
            GamePad.SetState(PlayerIndex.One, new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Held));
        }

        /// <summary>
        /// Holds the button for one frame, releases it on the next, then runs a second of frames.
        /// </summary>
        static void RunFrames(Buttons? Button)
        {
            // For "a", frame 0 holds A, frame 1 releases it, and frames 2 to 61 make the following
            // second.
            for (int Frame = 0; Frame < 62 && Running; Frame++)
            {
                if (Button.HasValue && Frame == 0)
                    SetPad(Button.Value);
                else
                    SetPad();
                bool HasInputFocus = UI.Update(1.0f / 60.0f);
                Device.Drawn.Clear();
                UI.Draw(1.0f / 60.0f);
                // Start let go while a race is played and no UI window has input pauses the game.
                if (Button == Buttons.Start && Frame == 1 && Racing && !HasInputFocus)
                    UI.OpenPauseMenu(Handler, PlayerIndex.One);
                // Answer may call into UISystem, which may call Handler again; the loop goes on
                // until those new entries are answered too.
                while (ToAnswer.Count > 0)
                    Answer(ToAnswer.Dequeue());
            }

            foreach (string Message in Received)
                Console.WriteLine(Message);
            Received.Clear();
            foreach (DrawRecord Item in Device.Drawn)
            {
                if (Item.Color.A == 0)
                    continue;
                if (Item.Text != null)
                    Console.WriteLine("text \"" + Item.Text + "\" at " + Item.Position.X + "," + Item.Position.Y);
                else
                    Console.WriteLine("sprite " + Item.Texture + " at " + Item.Position.X + "," + Item.Position.Y);
            }
            Console.WriteLine("--");
        }

        /// <summary>
        /// WindowGUID is not used, and Data2 only reaches the log.
        /// </summary>
        static void Handler(Guid WindowGUID, UIMessages Message, int Data1, int Data2)
        {
            Received.Add("message " + Message + " " + Data1 + " " + Data2);
            ToAnswer.Enqueue(Tuple.Create(Message, Data1));
        }

        /// <summary>
        /// What the game does with the messages, once the frame they came in is over.
        /// </summary>
        static void Answer(Tuple<UIMessages, int> Message)
        {
            switch (Message.Item1)
            {
                case UIMessages.StartGameRequested:
                    // Data1 is taken as the player index, so 0 gives PlayerIndex.One.
                    UI.OpenWizard(Handler, (PlayerIndex)Message.Item2);
                    break;
                case UIMessages.WizardFinished:
                case UIMessages.RaceCompletePlayAgain:
                case UIMessages.RestartLevelRequested:
                    StartPlay();
                    break;
                case UIMessages.ExitToTitleRequested:
                    Racing = false;
                    UI.CloseHUD();
                    UI.EndCloseRaceComplete();
                    UI.OpenTitleScreen(Handler);
                    break;
                case UIMessages.ExitGameRequested:
                    Running = false;
                    break;
            }
        }

        static void StartPlay()
        {
            // Null when nobody is signed in on pad One, in which case the name falls back to
            // "Player".
            SignedInGamer Gamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[PlayerIndex.One];
            Racing = true;
            UI.OpenHUD(Handler);
            UI.HUDAddPlayer(0, Gamer == null ? "Player" : Gamer.Gamertag, null, 0, true);
        }
    }
}
