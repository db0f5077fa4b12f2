using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Xunit;

// UISystem and the stand-in keep their state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UILibrary.Tests
{
    /// <summary>
    /// Does the game's part for each test, as the host example does: a fresh UISystem over the
    /// stand-in device and content, pad One connected, nobody signed in, trial mode on, storage in
    /// a new temporary folder, and the messages the game's handler receives.
    /// </summary>
    public abstract class UITest : IDisposable
    {
        protected const float FrameTime = 1.0f / 60.0f;
        protected readonly GraphicsDevice Device = new GraphicsDevice();
        protected readonly UISystem UI;
        protected readonly List<UIMessages> Messages = new List<UIMessages>();
        protected readonly List<int> Data1 = new List<int>();
        protected readonly string StorageRoot = Directory.CreateTempSubdirectory("UILibraryTests").FullName;

        protected UITest()
        {
            Environment.SetEnvironmentVariable("XNA_STORAGE_ROOT", StorageRoot);
            Guide.IsTrialMode = true;
            Array.Clear(Gamer.SignedInGamers.Pads);
            for (PlayerIndex Pad = PlayerIndex.One; Pad <= PlayerIndex.Four; Pad++)
                GamePad.SetState(Pad, new GamePadState());
            Keyboard.SetState(new KeyboardState());
            UISystem.HUD = null;
            UISystem.RaceComplete = null;
            UISystem.TimedMessageBox = null;
            UISystem.Sky = null;
            UISystem.AllowDraw = true;
            UISystem.ShowTitleSafe = false;
            UISystem.GlobalSettingsDevice = null;
            UISystem.CurrentPlayerData = new PlayerData();
            UISystem.CurrentGlobalGameData = new GlobalGameData();
            UISystem.TempWizardData = new WizardData();
            UISystem.ActiveController = PlayerIndex.One;
            UISystem.IsTeamPlay = false;
            UISystem.MapNumber = 0;
            UISystem.LocationType = Options_GameType.FreeFlight;
            UIPlayGameMenu.Joining = false;
            UI = new UISystem(new ContentManager(new GameServiceContainer()), Device);
            Hold(PlayerIndex.One);
        }

        public void Dispose()
        {
            Directory.Delete(StorageRoot, true);
        }

        protected void Handler(Guid WindowGUID, UIMessages Message, int Data1, int Data2)
        {
            Messages.Add(Message);
            this.Data1.Add(Data1);
        }

        protected static void Hold(PlayerIndex Pad, params Buttons[] Held)
        {
            GamePad.SetState(Pad, new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Held));
        }

        /// <summary>
        /// One frame as the game runs it: Update, then Draw on a cleared screen.
        /// </summary>
        protected bool Frame()
        {
            bool HasInputFocus = UI.Update(FrameTime);
            Device.Drawn.Clear();
            UI.Draw(FrameTime);
            return HasInputFocus;
        }

        protected void Run(float Seconds)
        {
            for (int i = 0; i < Seconds * 60; i++)
                Frame();
        }

        /// <summary>
        /// Pad One holds the button for a frame and lets it go on the next, then a second of
        /// frames runs.
        /// </summary>
        protected void Press(Buttons Button)
        {
            Hold(PlayerIndex.One, Button);
            Frame();
            Hold(PlayerIndex.One);
            Run(1);
        }

        /// <summary>
        /// Pad One's left stick is pushed for a frame and let go, then a second of frames runs.
        /// </summary>
        protected void Tilt(float X, float Y)
        {
            GamePad.SetState(PlayerIndex.One, new GamePadState(new Vector2(X, Y), Vector2.Zero, 0, 0));
            Frame();
            Hold(PlayerIndex.One);
            Run(1);
        }

        protected void Press(params Buttons[] Buttons)
        {
            foreach (Buttons Button in Buttons)
                Press(Button);
        }

        /// <summary>
        /// True when the last frame visibly drew a sprite of this asset, or this text in its
        /// strings read one after another.
        /// </summary>
        protected bool Shows(string TextOrAsset)
        {
            IEnumerable<DrawRecord> Visible = Device.Drawn.Where(Item => Item.Color.A > 0);
            return Visible.Any(Item => Item.Texture == TextOrAsset) ||
                string.Join(" ", Visible.Where(Item => Item.Text != null).Select(Item => Item.Text)).Contains(TextOrAsset);
        }

        protected bool ShowsAt(string Asset, float X, float Y)
        {
            return Device.Drawn.Any(Item => Item.Color.A > 0 && Item.Texture == Asset && Item.Position.Equals(new Vector2(X, Y)));
        }

        protected static StorageDevice ChooseDevice()
        {
            return Guide.EndShowStorageDeviceSelector(Guide.BeginShowStorageDeviceSelector(Result => { }, null));
        }

        protected static SignedInGamer SignIn()
        {
            Guide.ShowSignIn(1, false);
            return Gamer.SignedInGamers[PlayerIndex.One];
        }

        /// <summary>
        /// The volume the sound system's engine holds for a category.
        /// </summary>
        protected static float CategoryVolume(string Category)
        {
            AudioEngine Engine = (AudioEngine)typeof(UISoundSystem).GetField("engine", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return Engine.GetCategory(Category).Volume;
        }

        /// <summary>
        /// The path of a file saved in any container, or null.
        /// </summary>
        protected string Saved(string File)
        {
            return Directory.GetFiles(StorageRoot, File, SearchOption.AllDirectories).FirstOrDefault();
        }
    }
}
