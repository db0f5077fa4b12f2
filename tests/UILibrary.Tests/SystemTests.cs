/*
 * Checks UISystem's shared services through their public members and a few UI calls. These cover
 * the seeded ranking tables, frame drawing order, font spacing, window GUIDs, message boxes and
 * their pad rules, picture fading and centring, and timed messages. They also cover the sound
 * slots and music, pad and keyboard edges, auto-vibration, and the sky dome's shader parameters.
 * Input tests feed pad states through Hold or GamePad.SetState, step with UI.Update(FrameTime),
 * and read UIInputSystem's queries between updates.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace UILibrary.Tests
{
    /// <summary>
    /// The system's own parts: set-up and frames, message boxes, timed messages, sound, input and
    /// the sky dome.
    /// </summary>
    public class SystemTests : UITest
    {
        [Fact]
        public void SetUpSeedsFourSortedTablesAndFramesDrawTheWindowsBackToFront()
        {
            Assert.Equal(20, UISystem.RankingData[0].Data.Count);
            Assert.Equal(280, UISystem.RankingData[0].Data[0].Score);
            for (int Table = 1; Table < 4; Table++)
            {
                Assert.Equal(10, UISystem.RankingData[Table].Data.Count);
                Assert.Equal("High Score 1", UISystem.RankingData[Table].Data[0].GamerTag);
            }
            Assert.Equal("BadBeeps", UISystem.SoundSystem.PlaySound((int)Sounds.BadBeeps).Name);
            // Frame is false with no window open, and true after the title screen and a box are
            // opened.
            Assert.False(Frame());

            UI.OpenTitleScreen(Handler);
            UI.OpenMessageBox(PlayerIndex.One, Handler, "Box", "Text", "OK", "");
            Assert.True(Frame());
            // The title screen, opened first, is drawn before the box opened after it, so later
            // windows go on top.
            Assert.True(Device.Drawn.FindIndex(Item => Item.Texture == @"TitleScreen\Background") < Device.Drawn.FindIndex(Item => Item.Text == "Box"));

            UI.ShowTitleSafeMask(true);
            Frame();
            // The title-safe mask is drawn last, over every window. AllowUIDraw(false) then stops
            // all drawing.
            Assert.Equal("TitleSafe", Device.Drawn.Last().Texture);
            UI.AllowUIDraw(false);
            Frame();
            Assert.Empty(Device.Drawn);
        }

        [Fact]
        public void AFontCreatedWithSpacingMeasuresTextNarrower()
        {
            int Width = UISystem.GetTextLength(Fonts.Halloween18, "Ghosts");

            UI.CreateFont(Fonts.Halloween18, @"Fonts\Halloween18", 2);

            // Spacing 2 takes 12 pixels off the width: 2 for each of the six letters of Ghosts.
            Assert.Equal(Width - 12, UISystem.GetTextLength(Fonts.Halloween18, "Ghosts"));
            Assert.True(UISystem.GetFontHeight(Fonts.Halloween18) > 0);
        }

        [Fact]
        public void EachOpenedWindowHasItsOwnGuidAndItsMessagesCarryIt()
        {
            Guid Answered = Guid.Empty;
            Guid Title = UI.OpenTitleScreen(Handler);
            // The box's handler receives its window's GUID as the first argument, and that GUID
            // must match the one OpenMessageBox returned.
            Guid Box = UI.OpenMessageBox(PlayerIndex.One, (WindowGUID, Message, Data1, Data2) => Answered = WindowGUID, "Box", "Text", "OK", "");

            Press(Buttons.A);

            Assert.NotEqual(Guid.Empty, Title);
            Assert.NotEqual(Title, Box);
            Assert.Equal(Box, Answered);
        }

        [Fact]
        public void MessageBoxesSendOkOnAAndCancelOnBAndClose()
        {
            UI.OpenMessageBox(PlayerIndex.One, Handler, "Box", "Text", "OK", "Cancel");
            Press(Buttons.A);
            // A box tied to pad one sends MB_OK on A and nothing else, then closes.
            Assert.Equal(UIMessages.MB_OK, Messages.Single());
            Assert.Empty(UISystem.Windows);

            // Hold with no buttons gives pad two a connected state with nothing pressed. B, held
            // for a frame and then released, answers the box meant for any controller. Run(1) lets
            // it finish closing.
            Hold(PlayerIndex.Two);
            UI.OpenMessageBoxForAnyController(Handler, "Box", "Text", "OK", "Cancel");
            Hold(PlayerIndex.Two, Buttons.B);
            Frame();
            Hold(PlayerIndex.Two);
            Run(1);

            Assert.Equal(UIMessages.MB_Cancel, Messages.Last());
            Assert.Empty(UISystem.Windows);

            // A word wider than the box gets a line of its own.
            string Address = "www.example.com/marketplace/games/indie/avatar-pumpkin-smash";
            UI.OpenMessageBox(PlayerIndex.One, Handler, "Box", "Go to " + Address + " now", "OK", "Cancel");
            Frame();
            Assert.True(Shows("Go to " + Address + " now"));
        }

        [Fact]
        public void APadsBoxIgnoresOtherPadsAndAnOkButtonWithNoCaption()
        {
            Hold(PlayerIndex.Two);
            // Both captions are empty. Pad two's B and pad one's A change nothing, while pad one's
            // B still sends MB_Cancel.
            UI.OpenMessageBox(PlayerIndex.One, Handler, "Box", "Text", "", "");
            Hold(PlayerIndex.Two, Buttons.B);
            Frame();
            Hold(PlayerIndex.Two);
            Run(1);
            Press(Buttons.A);
            Assert.Empty(Messages);

            Press(Buttons.B);
            Assert.Equal(UIMessages.MB_Cancel, Messages.Single());
        }

        [Fact]
        public void APictureFadesWithItsCaptionWhichFollowsItsCentringAndAClippedPictureStartsWhole()
        {
            UIPictureWindow Picture = new UIPictureWindow();
            Picture.SetUp(100, 100, @"HUD\HealthText");
            Picture.SetCaption("Health", UIPictureWindow.CaptionTypes.Right, Fonts.MessageBox, Color.White);
            // Centred on both axes around 100,100, the picture's corner lands at 68,68, which is
            // 32 pixels back on each axis. The caption on the right follows at 137,84.
            Picture.Centered = UIPictureWindow.Center.All;
            UIPictureWindowClipped Bar = new UIPictureWindowClipped();
            Bar.SetUp(0, 0, @"Options\BarFill");

            foreach (float Step in new[] { 0.25f, 1.0f })
            {
                // Each step fades the picture and its caption alike. After 0.25 and then 1.0, the
                // picture's alpha is 0.
                Picture.FadeWindowAlpha(Step);
                Device.Drawn.Clear();
                UISystem.DrawBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
                Picture.Draw(UISystem.DrawBatch);
                Bar.Draw(UISystem.DrawBatch);
                UISystem.DrawBatch.End();
                Assert.Equal(Device.Drawn[0].Color.A, Device.Drawn[1].Color.A);
            }

            Assert.Equal(new Vector2(68, 68), Device.Drawn[0].Position);
            Assert.Equal(new Vector2(137, 84), Device.Drawn[1].Position);
            Assert.Equal(0, Device.Drawn[0].Color.A);
            // The clipped bar, drawn third, starts with its whole texture.
            Assert.Equal(@"Options\BarFill", Device.Drawn[2].Texture);
        }

        [Fact]
        public void ATimedMessageFadesInHoldsAndFadesOutAndAKeyShowsOncePerProfile()
        {
            Assert.True(UI.ShowTimedMessage(3, "Tip", "Hello there", 1.0f, TimedMessagePosition.Top));
            Frame();
            byte Alpha = Device.Drawn.Single(Item => Item.Text == "Hello there").Color.A;
            // One frame in, the text is partly faded in. Half a second later it is fully opaque,
            // and 1.5 seconds after that, past the 1.0 hold, it is gone.
            Assert.InRange(Alpha, 1, 254);
            Run(0.5f);
            Assert.Equal(255, Device.Drawn.Single(Item => Item.Text == "Hello there").Color.A);
            Run(1.5f);
            Assert.False(Shows("Hello there"));

            Assert.True(UI.HasTimedMessageBeenShown(3));
            // Key 3 is now marked as shown, so a second show is refused.
            Assert.False(UI.ShowTimedMessage(3, "Tip", "Hello there", 1.0f, TimedMessagePosition.Top));
            // Key 0 is never marked, so it shows every time.
            Assert.True(UI.ShowTimedMessage(0, "Tip", "Again", 1.0f, TimedMessagePosition.Bottom));
            Assert.True(UI.ShowTimedMessage(0, "Tip", "Again", 1.0f, TimedMessagePosition.Bottom));
            Assert.False(UI.HasTimedMessageBeenShown(0));
        }

        [Fact]
        public void SoundSlotsPlayPauseContinueAndStopTheirCuesAndMusic()
        {
            UISoundSystem Sound = new UISoundSystem();
            Sound.Initialize();
            // PlaySound gives null before SetSoundSystemStartValues is called.
            Assert.Null(Sound.PlaySound(0));
            Sound.SetSoundSystemStartValues(4, "Audio", 2);
            Sound.RegisterSound(0, "Click");
            Sound.RegisterSound(1, "Tune");

            // Slot 0 plays with its Pitch variable set to 0.5. Pause, continue and stop act on
            // that slot, and stopping disposes the cue.
            Cue Click = Sound.PlaySoundWithPitch(0, 0.5f);
            Assert.True(Click.IsPlaying);
            Assert.Equal(0.5f, Click.GetVariable("Pitch"));
            Sound.PauseSound(0);
            Assert.True(Sound.IsPaused(0));
            Sound.ContinueSound(0);
            Assert.True(Sound.IsSoundPlaying(0));
            Sound.StopSound(0);
            Assert.False(Sound.IsSoundPlaying(0));
            Assert.True(Click.IsDisposed);

            Sound.PlayBackgroundMusic(1);
            Vector3 Where = new Vector3(1, 2, 3);
            Sound.Create3DSound(0, 0, ref Where);
            // PauseAllSounds(false) leaves the music playing, while true pauses it. The continue
            // and stop calls with true resume the music and stop it.
            Sound.PauseAllSounds(false);
            Assert.True(Sound.IsMusicPlaying());
            Sound.PauseAllSounds(true);
            Assert.False(Sound.IsMusicPlaying());
            Sound.ContinueAllSounds(true);
            Assert.True(Sound.IsMusicPlaying());
            Sound.StopAllSounds(true);
            Assert.False(Sound.IsMusicPlaying());

            // Music that ends is disposed by Update; stopping it still plays the end sound.
            Sound.PlayBackgroundMusic(1);
            // BackgroundMusic is private, so reflection fetches the cue in order to stop it from
            // outside. Renaming that field breaks this test.
            Cue Music = (Cue)typeof(UISoundSystem).GetField("BackgroundMusic", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Sound);
            Music.Stop(AudioStopOptions.AsAuthored);
            Sound.Update(TimeSpan.Zero, TimeSpan.Zero);
            Sound.StopBackgroundMusic(0);
            Assert.True(Sound.IsSoundPlaying(0));

            Sound.SetVolume("Music", 0.3f);
            // SetVolume reaches the Music category, as CategoryVolume reads it back.
            Assert.Equal(0.3f, CategoryVolume("Music"));
        }

        [Fact]
        public void AfterTheTwoArgumentSetUpAllSoundsPauseContinueAndStop()
        {
            // After the set-up these tests start from, the all-sound calls also reach an ordinary
            // click cue, not only the music.
            Cue Click = UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);

            UISystem.SoundSystem.PauseAllSounds(true);
            Assert.True(Click.IsPaused);
            UISystem.SoundSystem.ContinueAllSounds(true);
            Assert.True(Click.IsPlaying);
            UISystem.SoundSystem.StopAllSounds(true);
            Assert.True(Click.IsStopped);
        }

        [Fact]
        public void ButtonsFireOnReleaseTheDPadOnPressAndAnyPadTestsNameThePad()
        {
            UIInputSystem Input = UISystem.InputSystem;
            Hold(PlayerIndex.Two, Buttons.A, Buttons.DPadUp);
            UI.Update(FrameTime);
            // While A is held, IsAPressed is true but APressed stays false. The D-pad, by
            // contrast, fires on this first frame down.
            Assert.True(Input.IsAPressed(PlayerIndex.Two));
            Assert.False(Input.APressed(PlayerIndex.Two));
            Assert.True(Input.DPadUpPressed(PlayerIndex.Two));

            Hold(PlayerIndex.Two);
            UI.Update(FrameTime);
            // On the release frame APressed fires and the D-pad edge is gone. The any-controller
            // test names pad two as LastControllerPressed.
            Assert.True(Input.APressed(PlayerIndex.Two));
            Assert.False(Input.DPadUpPressed(PlayerIndex.Two));
            Assert.True(Input.HasABeenPressedOnAnyController());
            Assert.Equal(PlayerIndex.Two, Input.LastControllerPressed);

            UI.Update(FrameTime);
            // One update later the release has already been seen, so APressed is false again.
            Assert.False(Input.APressed(PlayerIndex.Two));
        }

        [Fact]
        public void ATriggerFiresOncePerPullAndAHeldStickOnlyAfterItsBlockTime()
        {
            UIInputSystem Input = UISystem.InputSystem;
            GamePad.SetState(PlayerIndex.One, new GamePadState(new Vector2(-0.5f, 0), Vector2.Zero, 0.5f, 0));
            UI.Update(FrameTime);
            Assert.True(Input.LeftTriggerPressed(PlayerIndex.One));
            // Reading the trigger uses up its press, so a second read in the same frame is false.
            Assert.False(Input.LeftTriggerPressed(PlayerIndex.One));
            // The stick at -0.5 passes the 0.25 threshold to the left.
            Assert.True(Input.LeftStickPressedLeft(PlayerIndex.One, 0.25));

            UI.Update(FrameTime);
            Assert.False(Input.LeftTriggerPressed(PlayerIndex.One));
            // Held on, the stick is blocked on the next update and fires again only after 16 more.
            Assert.False(Input.LeftStickPressedLeft(PlayerIndex.One, 0.25));
            for (int i = 0; i < 16; i++)
                UI.Update(FrameTime);
            Assert.True(Input.LeftStickPressedLeft(PlayerIndex.One, 0.25));

            Hold(PlayerIndex.One);
            UI.Update(FrameTime);
            GamePad.SetState(PlayerIndex.One, new GamePadState(Vector2.Zero, Vector2.Zero, 0.5f, 0));
            UI.Update(FrameTime);
            // The trigger fires again only after an update where it is released, followed by a new
            // pull.
            Assert.True(Input.LeftTriggerPressed(PlayerIndex.One));
        }

        [Fact]
        public void PadsReportConnectingAndDisconnectingVibrationPulsesAndKeysFireOnRelease()
        {
            UIInputSystem Input = UISystem.InputSystem;
            Hold(PlayerIndex.Three);
            UI.Update(FrameTime);
            // Hold with no buttons connects pad three, which is reported for one update only. The
            // default state, not connected, then counts as disconnected.
            Assert.True(Input.JustConnected(PlayerIndex.Three));
            UI.Update(FrameTime);
            Assert.False(Input.JustConnected(PlayerIndex.Three));
            GamePad.SetState(PlayerIndex.Three, new GamePadState());
            UI.Update(FrameTime);
            Assert.True(Input.IsControllerDisconnected(PlayerIndex.Three));

            Input.StartAutoVibrate(PlayerIndex.One);
            UI.Update(FrameTime);
            // Auto-vibrate runs the left motor first, switches to the right after 16/60 of a
            // second, and stops within a further second.
            Assert.Equal(new Vector2(1, 0), GamePad.Vibration[0]);
            Run(16.0f / 60.0f);
            Assert.Equal(new Vector2(0, 1), GamePad.Vibration[0]);
            Run(1);
            Assert.Equal(new Vector2(0, 0), GamePad.Vibration[0]);

            Keyboard.SetState(new KeyboardState(Keys.LeftControl));
            UI.Update(FrameTime);
            // Control, like pad buttons, fires on the update where it is released, not while it is
            // held.
            Assert.False(Input.Keyboard_Control_Pressed());
            Keyboard.SetState(new KeyboardState());
            UI.Update(FrameTime);
            Assert.True(Input.Keyboard_Control_Pressed());
        }

        [Fact]
        public void TheSkyDomeFollowsTheCameraWithItsHeightPinnedAndTakesTheNightFlag()
        {
            UI.Load3D();
            UI.SetSkyToNight(true);
            Effect Sky = UISystem.Sky.SkyEffect;
            // The night flag reaches the effect as 1 or 0.
            Assert.Equal(1.0f, Sky.Parameters["IsNight"].GetValueSingle());

            GameTime Time = new GameTime(TimeSpan.FromMinutes(2));
            Matrix Projection = Matrix.Identity;
            Matrix View = Matrix.Identity;
            Vector3 Camera = new Vector3(10, 5, 3);
            Vector3 LookAt = Vector3.Zero;
            UI.Draw3D(ref Time, ref Projection, ref View, ref Camera, ref LookAt);

            Matrix Perspective = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45), 32.0f / 18.0f, 1, 175000f);
            Matrix ViewProjection = Sky.Parameters["view_proj_matrix"].GetValueMatrix();
            // The projection passed in is identity, yet these factors match a 45-degree, 32:18
            // perspective. Before that projection, the matrix scales x by 25 and has 10 and 5 as
            // its x and y offsets.
            Assert.Equal(25 * Perspective.M11, ViewProjection.M11, 3);
            Assert.Equal(10 * Perspective.M11, ViewProjection.M41, 3);
            Assert.Equal(5 * Perspective.M22, ViewProjection.M42, 3);
            // CreatePerspectiveFieldOfView has M34 of -1 and M44 of 0, so an M44 of 20 means a z
            // offset of -20, not the camera's 3.
            Assert.Equal(20.0f, ViewProjection.M44, 3);
            // Two minutes of game time give time_0_X 2.
            Assert.Equal(2.0f, Sky.Parameters["time_0_X"].GetValueSingle());
            UI.SetSkyToNight(false);
            Assert.Equal(0.0f, Sky.Parameters["IsNight"].GetValueSingle());
        }
    }
}
