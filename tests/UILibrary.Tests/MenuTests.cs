/*
 * Drives the title screen, pause menu and play wizard with pad presses and checks three things
 * after each step: the messages reaching Handler, the windows left open, and what Shows finds
 * drawn. Options and rankings also read saved files back. The purchase and Tell a Friend tests
 * change the signed-in gamer's flags between presses to reach each refusal in turn.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace UILibrary.Tests
{
    /// <summary>
    /// The screens the title screen and the pause menu open: options, help, rankings, the buy
    /// screen and Tell a Friend.
    /// </summary>
    public class MenuTests : UITest
    {
        [Fact]
        public void OptionsReportEachChangeAndSaveBothFilesOnExit()
        {
            // Trial mode is off and both devices are set so that closing Options can save the
            // global file and the player file.
            Guide.IsTrialMode = false;
            UI.SetGlobalSettingsDevice(ChooseDevice());
            UISystem.CurrentPlayerData.Device = ChooseDevice();
            UI.OpenPauseMenu(Handler, PlayerIndex.One);
            Frame();

            // Three steps down from the pause menu's starting item reach Options. Opening it
            // reports OptionsScreenStarted, then one message per current setting.
            Press(Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.A);
            Assert.Equal(new[] { UIMessages.OptionsScreenStarted, UIMessages.OptionsScreenVibrateOn, UIMessages.OptionsScreenSwapSticksOff, UIMessages.OptionsScreenSwapRightYAxisOn, UIMessages.OptionsScreenSensitivityChanged }, Messages);
            Messages.Clear();
            Data1.Clear();
            // X turns music off and two lefts lower its volume. Two downs move to brightness,
            // right raises it, and B leaves.
            Press(Buttons.X, Buttons.DPadLeft, Buttons.DPadLeft, Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadRight, Buttons.B);

            // Each change is followed by PlayerSavedDataChanged. Data1 was cleared together with
            // Messages, so its entries line up with this list: entries 2 and 4 are the two volume
            // steps and entry 6 is the brightness step.
            Assert.Equal(new[] { UIMessages.OptionsScreenMusicOff, UIMessages.PlayerSavedDataChanged, UIMessages.OptionsScreenMusicVolumeChanged, UIMessages.PlayerSavedDataChanged, UIMessages.OptionsScreenMusicVolumeChanged, UIMessages.PlayerSavedDataChanged, UIMessages.OptionsScreenBrightnessChanged, UIMessages.PlayerSavedDataChanged, UIMessages.OptionsScreenFinished }, Messages);
            // Two steps of 0.1 down from 1 leave 0.79999995, still eight tenths.
            Assert.Equal(new[] { 9, 8, 11 }, new[] { Data1[2], Data1[4], Data1[6] });
            // Leaving Options saved music off to the global file. It saved brightness 1.0 plus one
            // 0.1 step, that is 1.1, to the player's file.
            Assert.False(GlobalGameData.Load(UISystem.GlobalSettingsDevice).MusicOn);
            Assert.Equal(1.1f, PlayerData.Load(UI.GetPlayersDevice()).Brightness, 3);
            Assert.IsType<UIPauseMenu>(UISystem.Windows.Single());
        }

        [Fact]
        public void HelpTurnsItsPagesBothWaysAndCloses()
        {
            UI.OpenTitleScreen(Handler);

            Press(Buttons.DPadDown, Buttons.A);
            // Page 1 goes right to page 2. Left returns to page 1, and left again wraps to the
            // last page, 4.
            Assert.True(Shows(@"Instructions\Page1"));
            Press(Buttons.DPadRight);
            Assert.True(Shows(@"Instructions\Page2"));
            Press(Buttons.DPadLeft, Buttons.DPadLeft);
            Assert.True(Shows(@"Instructions\Page4"));
            Press(Buttons.B);

            Assert.IsType<UITitleScreen>(UISystem.Windows.Single());
        }

        [Fact]
        public void HelpAndOptionsClosedWhileStillFadingInClose()
        {
            UI.OpenTitleScreen(Handler);
            Press(Buttons.DPadDown, Buttons.A);
            // B is pressed straight after Help opens, while it is still fading in.
            Press(Buttons.B);
            Assert.IsType<UITitleScreen>(UISystem.Windows.Single());

            UI.OpenPauseMenu(Handler, PlayerIndex.One);
            Frame();
            Press(Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown);
            // Options opens on the frame where A is released, because buttons fire on release. The
            // B press that follows therefore lands while Options fades in.
            Hold(PlayerIndex.One, Buttons.A);
            Frame();
            Hold(PlayerIndex.One);
            Frame();
            Press(Buttons.B);
            Assert.Equal(UIMessages.OptionsScreenFinished, Messages.Last());
            Assert.IsType<UIPauseMenu>(UISystem.Windows[0]);
        }

        [Fact]
        public void RankingsShowTwelveRowsAPageFromTheSignedInGamersPage()
        {
            Guide.IsTrialMode = false;
            string Tag = SignIn().Gamertag;
            UI.SetPlayersHighScore(Tag, 100, 0, 0, 0);
            UI.OpenTitleScreen(Handler);

            Press(Buttons.DPadDown, Buttons.DPadDown, Buttons.A);
            // At twelve rows a page, the gamer's 100 lands on page 2 of 2, where the screen opens.
            // The gamer's row is drawn in yellow.
            Assert.True(Shows("Page 2 of 2"));
            Assert.Equal(Color.Yellow, Device.Drawn.Single(Item => Item.Text == Tag).Color);
            Press(Buttons.DPadUp);

            Assert.True(Shows("Page 1 of 2"));
            // Page 1 holds twelve seeded rows and not the gamer.
            Assert.Equal(12, Device.Drawn.Count(Item => Item.Text != null && Item.Text.StartsWith("High Score")));
            Assert.False(Shows(Tag));

            // Closed again while it fades in, it still closes.
            Press(Buttons.B);
            // A reopens the rankings, and B, held on the very next frame, arrives while they are
            // still fading in. Run(1) then lets the close finish.
            Hold(PlayerIndex.One, Buttons.A);
            Frame();
            Hold(PlayerIndex.One, Buttons.B);
            Frame();
            Hold(PlayerIndex.One);
            Run(1);
            Assert.IsType<UITitleScreen>(UISystem.Windows.Single());
        }

        [Fact]
        public void TheBuyScreenCyclesItsSlidesAndBClosesIt()
        {
            UI.OpenWizard(Handler, PlayerIndex.One);
            Press(Buttons.DPadDown, Buttons.A);
            Assert.True(Shows("Trial Mode:"));
            Press(Buttons.A);
            Assert.True(Shows(@"BuyMe\Slide1"));
            // The slides change within two seconds: slide 2 is drawn and slide 1 no longer is.
            Run(2);
            Assert.True(Shows(@"BuyMe\Slide2"));
            Assert.False(Shows(@"BuyMe\Slide1"));

            Press(Buttons.B);

            Assert.Equal(UIMessages.BuyMeScreenClosed, Messages.Last());
            Assert.IsType<UIPlayGameMenu>(UISystem.Windows.Single());
        }

        [Theory]
        [InlineData("nobody", "You must be signed into Xbox LIVE to purchase.")]
        [InlineData("guest", "Guest accounts cannot purchase.")]
        [InlineData("local", "You must be signed into Xbox LIVE to purchase.")]
        [InlineData("no rights", "allowed to make purchases.")]
        [InlineData("buyer", null)]
        public void BuyingNeedsASignedInLiveGamerWhoMayPurchaseBeforeTheMarketplace(string Who, string Refusal)
        {
            // For nobody, no gamer signs in. A local gamer is signed in but not to Live and gets
            // the same refusal as nobody.
            if (Who != "nobody")
            {
                SignedInGamer Buyer = SignIn();
                Buyer.IsGuest = Who == "guest";
                Buyer.IsSignedInToLive = Who != "local";
                Buyer.Privileges.AllowPurchaseContent = Who != "no rights";
            }
            UI.OpenWizard(Handler, PlayerIndex.One);
            // Down and A enter the trial screen, and the next A opens the buy screen, as in the
            // test above. The A after that tries to buy.
            Press(Buttons.DPadDown, Buttons.A, Buttons.A);

            Press(Buttons.A);
            if (Refusal != null)
            {
                Assert.True(Shows(Refusal));
                Press(Buttons.B);
            }
            else
            {
                // A gamer who may buy gets no refusal, and one second later the buy screen has
                // closed by itself.
                Assert.False(Shows("Unlock Game"));
                Run(1);
            }

            Assert.Equal(UIMessages.BuyMeScreenClosed, Messages.Last());
            Assert.IsType<UIPlayGameMenu>(UISystem.Windows.Single());
        }

        [Fact]
        public void TellAFriendChecksSignInLiveAndMessagingBeforeTheGuide()
        {
            UI.OpenTitleScreen(Handler);
            Press(Buttons.DPadRight, Buttons.DPadDown, Buttons.A);
            // Three checks come in order: signed in, on Live, allowed to send text. B closes each
            // refusal, and A retries the same menu item.
            Assert.True(Shows("You must be signed into a GamerTag to use this feature."));
            Press(Buttons.B);

            // A gamer who has just signed in is not on Live, so the second refusal follows.
            SignedInGamer Friend = SignIn();
            Press(Buttons.A);
            Assert.True(Shows("Your GamerTag must be signed into Xbox LIVE to use this feature."));
            Press(Buttons.B);

            Friend.IsSignedInToLive = true;
            Friend.Privileges.AllowCommunication = GamerPrivilegeSetting.Blocked;
            Press(Buttons.A);
            Assert.True(Shows("Your GamerTag must be allowed to send text messages to use this feature."));
            Press(Buttons.B);

            Friend.Privileges.AllowCommunication = GamerPrivilegeSetting.Everyone;
            Press(Buttons.A);
            // Once all three checks pass, no Tell a Friend text is drawn and no window is added.
            Assert.False(Shows("Tell a Friend:"));
            Assert.IsType<UITitleScreen>(UISystem.Windows.Single());
        }
    }
}
