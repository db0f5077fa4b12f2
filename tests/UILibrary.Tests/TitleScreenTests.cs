/*
 * Drives the title screen through pad One the way a player would, and checks the audio settings it
 * reports, which button sprite is highlighted, and which window or game message each choice leads
 * to. Every test opens the screen with the shared Handler so the Messages and Data1 lists record
 * what the game would receive. Device, sign-in and trial state are set before the screen opens,
 * because the screen reads them when a choice is made.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace UILibrary.Tests
{
    public class TitleScreenTests : UITest
    {
        [Fact]
        public void OpeningTheTitleScreenSendsTheAudioSettingsAndShowsSixButtons()
        {
            UI.OpenTitleScreen(Handler);
            Run(1);

            // Messages and Data1 are filled in pairs by Handler, so the two on and off messages
            // carry 0 and the two volume messages carry 10.
            Assert.Equal(new[] { UIMessages.OptionsScreenMusicOn, UIMessages.OptionsScreenSoundOn, UIMessages.OptionsScreenSoundVolumeChanged, UIMessages.OptionsScreenMusicVolumeChanged }, Messages);
            Assert.Equal(new[] { 0, 0, 10, 10 }, Data1);
            // Shows looks at the last drawn frame, which is why Run(1) comes first.
            Assert.True(Shows(@"TitleScreen\PlaySelected"));
            Assert.True(Shows(@"TitleScreen\Quit"));
        }

        [Fact]
        public void PadAndStickMoveOverTheButtonsWrappingAndStartOpensTheChosenScreen()
        {
            UI.OpenTitleScreen(Handler);

            Press(Buttons.DPadDown);
            Assert.True(Shows(@"TitleScreen\HelpSelected"));
            Press(Buttons.DPadRight);
            Assert.True(Shows(@"TitleScreen\TellSelected"));
            // Two presses down from Tell land on Play again, so the movement wraps.
            Press(Buttons.DPadDown, Buttons.DPadDown);
            Assert.True(Shows(@"TitleScreen\PlaySelected"));
            Press(Buttons.DPadUp);
            Assert.True(Shows(@"TitleScreen\QuitSelected"));
            // A negative X pushes the stick left, so this checks the stick moves the highlight the
            // same way the pad does.
            Tilt(-0.5f, 0);
            Assert.True(Shows(@"TitleScreen\BuySelected"));
            Tilt(0, 0.5f);
            Assert.True(Shows(@"TitleScreen\HelpSelected"));

            Press(Buttons.Start);
            Assert.IsType<UIInstructions>(UISystem.Windows[0]);
        }

        [Fact]
        public void PlayWithNobodySignedInSignsInPicksTheDeviceLoadsThePlayerAndStartsTheGame()
        {
            Guide.IsTrialMode = false;
            PlayerData Earlier = new PlayerData();
            Earlier.GameMap = 2;
            // The player is saved to a chosen device before the screen opens, so the later GameMap
            // of 2 can only come from loading that file.
            Earlier.Save(ChooseDevice());
            UI.OpenTitleScreen(Handler);

            Press(Buttons.A);
            Assert.True(Shows("Start Game:"));
            Assert.True(Shows("Don't Save"));
            // This single A has to sign in, pick a device and load the player before the game
            // starts.
            Press(Buttons.A);

            Assert.NotNull(Gamer.SignedInGamers[PlayerIndex.One]);
            Assert.NotNull(UI.GetPlayersDevice());
            Assert.Equal(2, UISystem.CurrentPlayerData.GameMap);
            Assert.Equal(UIMessages.StartGameRequested, Messages.Last());
            Assert.Equal(0, Data1.Last());
            Assert.Empty(UISystem.Windows);
        }

        [Fact]
        public void APadsDevicePickerAsksNobodySignedInToSignInBeforeTheSelector()
        {
            StorageDevice Chosen = null;
            // The picker is put straight into the window list without the title screen, so the
            // callback alone shows whether a device was chosen.
            UISystem.Windows.Insert(0, new UIGetStorageDevice(NewDevice => Chosen = NewDevice, PlayerIndex.One));
            Run(1);
            Assert.True(Shows("Sign In Required"));
            Assert.Null(Chosen);

            Press(Buttons.A);

            Assert.NotNull(Chosen);
            Assert.Empty(UISystem.Windows);
        }

        [Fact]
        public void OptionsWithNobodySignedInSignsInPicksTheDeviceAndOpensOneOptionsWindow()
        {
            UI.OpenTitleScreen(Handler);

            Press(Buttons.DPadRight, Buttons.A);
            Assert.True(Shows("Options:"));
            Press(Buttons.A);

            Assert.NotNull(UI.GetPlayersDevice());
            // Checking both the count and the front slot catches the options window being opened
            // twice.
            Assert.Single(UISystem.Windows.OfType<UIOptionsWindow>());
            Assert.IsType<UIOptionsWindow>(UISystem.Windows[0]);
            Assert.Single(Messages, Message => Message == UIMessages.OptionsScreenStarted);
        }

        [Fact]
        public void DontSaveStartsTheGameWithNoDeviceAndNobodySignedIn()
        {
            UI.OpenTitleScreen(Handler);

            // B on the "Start Game:" box takes the Don't Save path, so nothing asks for sign-in or
            // a device.
            Press(Buttons.A, Buttons.B);

            Assert.Equal(UIMessages.StartGameRequested, Messages.Last());
            Assert.Null(UI.GetPlayersDevice());
            Assert.Null(Gamer.SignedInGamers[PlayerIndex.One]);
        }

        [Fact]
        public void QuitAsksAndYesSavesThePlayerAndExits()
        {
            Guide.IsTrialMode = false;
            // A device is set up first so that Yes has somewhere to write "Player Data".
            UISystem.CurrentPlayerData.Device = ChooseDevice();
            UI.OpenTitleScreen(Handler);

            Press(Buttons.Back);
            Assert.True(Shows("Quit Game:"));
            Press(Buttons.A);

            Assert.Equal(UIMessages.ExitGameRequested, Messages.Last());
            Assert.NotNull(Saved("Player Data"));
            Assert.Empty(UISystem.Windows);
        }

        [Fact]
        public void InTrialQuitAndBackOfferTheBuyScreenBeforeTheQuitBox()
        {
            // Trial mode stays on from UITest here, so Quit has to go through the buy slides.
            SignIn();
            UI.OpenTitleScreen(Handler);

            // Up from Play selects Quit, as the navigation test shows.
            Press(Buttons.DPadUp, Buttons.A);
            Assert.True(Shows(@"BuyMe\Slide1"));
            Press(Buttons.B);
            Assert.True(Shows("Quit Game:"));
            Press(Buttons.B);
            Assert.IsType<UITitleScreen>(UISystem.Windows.Single());

            Press(Buttons.Back);
            Assert.IsType<UIBuyMe>(UISystem.Windows[0]);
            Assert.DoesNotContain(UIMessages.ExitGameRequested, Messages);
        }
    }
}
