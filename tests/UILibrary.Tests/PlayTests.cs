/*
 * Exercises the in-game UI through UI calls and pad presses. It covers the pause menu's buttons
 * and confirmations, HUD textures and their screen positions, and the local player's rank among
 * the HUD's counted players. It also covers the race-complete score card: its ranking, its posting
 * to the map's table, its venue picker and its host and guest roles. Results are read from
 * Handler's messages, UISystem's windows and fields, storage, and what the device drew.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace UILibrary.Tests
{
    /// <summary>
    /// What the UI does while a game is played: the pause menu, the HUD, the end-of-race score
    /// card and the in-game venue change.
    /// </summary>
    public class PlayTests : UITest
    {
        private void OpenPauseMenu()
        {
            UI.OpenPauseMenu(Handler, PlayerIndex.One);
            Frame();
        }

        [Fact]
        public void ThePauseMenuClosesOnBSavingThePlayerAndConfirmsExitAndRestart()
        {
            Guide.IsTrialMode = false;
            UISystem.CurrentPlayerData.Device = ChooseDevice();
            OpenPauseMenu();
            Frame();
            foreach (string Button in new[] { @"TitleScreen\Tell", @"TitleScreen\Ranks", @"TitleScreen\Options", @"TitleScreen\Help", @"PauseMenu\Restart", @"PauseMenu\ExitGameSelected" })
                Assert.True(Shows(Button), Button);

            Press(Buttons.B);
            Assert.Equal(UIMessages.PauseMenuClosed, Messages.Last());
            // B closes the menu and, with trial mode off and a device set, writes the player's
            // data.
            Assert.NotNull(Saved("Player Data"));
            Assert.Empty(UISystem.Windows);

            OpenPauseMenu();
            // The menu starts on exit, so A asks for confirmation and a second A sends
            // ExitToTitleRequested.
            Press(Buttons.A);
            Assert.True(Shows("Are you sure you want to exit to the title screen?"));
            Press(Buttons.A);
            Assert.Equal(UIMessages.ExitToTitleRequested, Messages.Last());

            OpenPauseMenu();
            // Up from exit reaches Restart. A and a confirming A send RestartLevelRequested and
            // close every window.
            Press(Buttons.DPadUp, Buttons.A, Buttons.A);
            Assert.Equal(UIMessages.RestartLevelRequested, Messages.Last());
            Assert.Empty(UISystem.Windows);
        }

        [Fact]
        public void ThePauseMenusRanksShowTheTableOfTheHudsGameType()
        {
            Guide.IsTrialMode = false;
            UI.SetHUDType(Options_GameType.Pickups);
            OpenPauseMenu();

            Press(Buttons.DPadDown, Buttons.DPadDown, Buttons.A);

            Assert.IsType<UIRankingsWindow>(UISystem.Windows[0]);
            // Table 0 is sorted and topped by 280, so a drawn 3000 shows that the ranks on screen
            // are not table 0's.
            Assert.True(Shows("3000"));
        }

        [Fact]
        public void TheHudDrawsScoreKillsRankTimeHealthBatteryAndTeamScores()
        {
            UI.OpenHUD(Handler);
            UI.HUDAddPlayer(0, "Ann", null, 0, true);
            UI.HUDAddPlayer(1, "Bob", null, 0, false);
            UI.HUDSetScore(42);
            UI.HUDSetPlayerScore(1, 50);
            UI.HUDSetPlayerKills(0, 7);
            UI.HUDSetTime(2, 5, 7);
            UI.HUDSetHealth(1);
            UI.HUDSetBatteryPower(0.5f);
            UI.SetTeamMode(true);
            UI.HUDSetTeamScores(3, 9);
            Run(1);

            // Score 42 is drawn as orange digits 59 pixels apart on y 575. Kills of 7 are drawn in
            // white below, at y 618.
            Assert.True(ShowsAt(@"HUD\Numbers\Orange\N4", 240, 575));
            Assert.True(ShowsAt(@"HUD\Numbers\Orange\N2", 299, 575));
            Assert.True(ShowsAt(@"HUD\Numbers\White\N7", 230, 618));
            // The time comes out as 2:05:07, with the two lower fields padded to two digits.
            // Substring(16) cuts the 16 characters of HUD\TimeNumbers\ off each texture name.
            Assert.Equal(new[] { "N2", "Colon", "N0", "N5", "Colon", "N7" }, Device.Drawn.Where(Item => Item.Texture.StartsWith(@"HUD\TimeNumbers\")).Select(Item => Item.Texture.Substring(16)));
            // Ann is the local player (last argument true), and Bob's 50 is above her score, so
            // she is rank 2.
            Assert.True(ShowsAt(@"HUD\RankNumbers\R2", 128, 538));
            // Health 1 fills one of three blips, leaving two red.
            Assert.Single(Device.Drawn, Item => Item.Texture == @"HUD\HealthBlipGreen");
            Assert.Equal(2, Device.Drawn.Count(Item => Item.Texture == @"HUD\HealthBlipRed"));
            Assert.True(Shows(@"HUD\Pumpkins\Yellow"));
            Assert.True(Shows(@"HUD\TeamScoresOrange"));
            // Team scores 3 and 9 sit on y 111: orange at x 128 and green at x 253.
            Assert.True(ShowsAt(@"HUD\Numbers\Orange\N3", 128, 111));
            Assert.True(ShowsAt(@"HUD\Numbers\Green\N9", 253, 111));

            // Back opens the score card listing the players, and B closes it again.
            Press(Buttons.Back);
            Assert.True(UI.HUDIsScoreCardOpen());
            Assert.True(Shows("Bob"));
            Press(Buttons.B);
            Assert.False(UI.HUDIsScoreCardOpen());

            UI.CloseHUD();
            Frame();
            Assert.Empty(Device.Drawn);
        }

        [Fact]
        public void TheHudRanksTheLocalPlayerAmongThoseCountedUpToSixteen()
        {
            UI.OpenHUD(Handler);
            for (int i = 0; i < 16; i++)
            {
                // Scores run from 100 down to 85. Player 15 is the local one and has the lowest
                // score, so rank 16; setting 200 later lifts it to rank 1.
                UI.HUDAddPlayer(i, "Player " + i, null, 0, i == 15);
                UI.HUDSetPlayerScore(i, 100 - i);
            }

            Run(1);
            Assert.True(Shows(@"HUD\RankNumbers\R16"));
            UI.HUDSetPlayerScore(15, 200);
            Frame();

            Assert.True(Shows(@"HUD\RankNumbers\R1"));

            // Player 15's 200 stays in the sorted list once nobody plays in that slot.
            UI.HUDRemoveAllPlayers();
            UI.HUDAddPlayer(0, "Ann", null, 0, true);
            UI.HUDAddPlayer(1, "Bob", null, 0, false);
            UI.HUDSetPlayerScore(0, 50);
            UI.HUDSetPlayerScore(1, 150);
            Frame();
            // Ann's 50 trails Bob's 150, giving rank 2. With Bob marked inactive his score stops
            // counting, and Ann is rank 1.
            Assert.True(Shows(@"HUD\RankNumbers\R2"));
            UI.HUDSetPlayerActive(1, false);
            Frame();
            Assert.True(Shows(@"HUD\RankNumbers\R1"));

            // The next match opens a new HUD; the last one's entries are not counted.
            UI.CloseHUD();
            UI.OpenHUD(Handler);
            UI.HUDSetPlayerActive(1, true);
            UI.HUDAddPlayer(0, "Ann", null, 0, true);
            UI.HUDAddPlayer(1, "Bob", null, 0, false);
            UI.HUDSetPlayerScore(0, -10);
            UI.HUDSetPlayerScore(1, 10);
            Frame();
            // Ann's -10 below Bob's 10 gives rank 2 in the fresh HUD.
            Assert.True(Shows(@"HUD\RankNumbers\R2"));
        }

        [Fact]
        public void TheScoreCardRanksThePlayersPostsToTheMapsTableAndPlaysAgainOnA()
        {
            UI.SetGlobalSettingsDevice(ChooseDevice());
            UI.HUDSetMapNumber(2);
            UI.HUDAddPlayer(0, "Ann", null, 0, true);
            UI.HUDAddPlayer(1, "Bob", null, 0, false);
            UI.HUDSetPlayerScore(0, 4000);
            UI.HUDSetPlayerScore(1, 5000);

            UI.OpenRaceComplete(Handler, PlayerIndex.One, false, false);
            UI.EndSetTimeLeft(5);
            Run(1);
            // Bob's 5000 beats Ann's 4000, so he fills row 1. Rows are 40 pixels apart, with rank
            // textures at x 183 and names at x 343, drawn 3 pixels above them.
            Assert.True(ShowsAt(@"HUD\RankNumbers\R1", 183, 157));
            Assert.Equal(new Vector2(343, 154), Device.Drawn.Single(Item => Item.Text == "Bob").Position);
            Assert.True(ShowsAt(@"HUD\RankNumbers\R2", 183, 197));
            Assert.Equal(new Vector2(343, 194), Device.Drawn.Single(Item => Item.Text == "Ann").Position);
            Assert.True(Shows("Next Game: 5"));
            // The card posted both scores to map 2's table on the device set above. It posted
            // neither to Bob's personal venue score nor to a Rankings0 file.
            Assert.Equal(1, WorldStatsClass.Load(2).GetGamertagsRank("Bob"));
            Assert.Equal(2, WorldStatsClass.Load(2).GetGamertagsRank("Ann"));
            Assert.Equal(-1, UI.GetPlayersWarehouseLitHighScore("Bob"));
            Assert.Null(Saved("Rankings0*"));

            Press(Buttons.A);
            Assert.Equal(UIMessages.RaceCompletePlayAgain, Messages.Last());
            Assert.Null(UISystem.RaceComplete);
        }

        [Fact]
        public void XOnTheScoreCardOpensTheVenuePickerUntilAVenueIsChosenAndBQuits()
        {
            UI.OpenRaceComplete(Handler, PlayerIndex.One, false, false);
            Run(1);

            Press(Buttons.X);
            Assert.True(Shows(@"Wizard\MapSelect\Background"));
            // In the picker, right and A choose a venue, stored as GameMap 2. The card then comes
            // back with ChangeMap drawn.
            Press(Buttons.DPadRight, Buttons.A);
            Assert.True(Shows(@"ScoreCard\ChangeMap"));
            Assert.Equal(2, UISystem.CurrentPlayerData.GameMap);
            Press(Buttons.B);

            Assert.Equal(UIMessages.ExitToTitleRequested, Messages.Last());
            Assert.Null(UISystem.RaceComplete);
        }

        [Fact]
        public void AnOnlineGuestsAReportsReadyAndShowsWaitingUntilMadeHost()
        {
            UI.OpenRaceComplete(Handler, PlayerIndex.One, true, false);
            Run(1);
            // The third argument marks an online guest, who is offered no ChangeMap.
            Assert.False(Shows(@"ScoreCard\ChangeMap"));

            Press(Buttons.A);
            // A reports the guest ready and swaps Start for Waiting.
            Assert.Equal(UIMessages.RaceEndPlayerReady, Messages.Last());
            Assert.True(Shows(@"ScoreCard\Waiting"));
            Assert.False(Shows(@"ScoreCard\Start"));

            // Once made host, the card offers ChangeMap. EndCloseRaceComplete then removes the
            // card, so nothing more is drawn.
            UI.EndSetAsHost();
            Frame();
            Assert.True(Shows(@"ScoreCard\ChangeMap"));
            UI.EndCloseRaceComplete();
            Frame();
            Assert.Empty(Device.Drawn);
        }

        [Fact]
        public void ChangingTheMapInGameAsksAndClosesThePickerOnceAVenueIsConfirmed()
        {
            UI.StartInGameVenueSelect(Handler, PlayerIndex.One);
            Run(1);
            Assert.True(Shows("Change Map"));
            Press(Buttons.B);
            Assert.Equal(UIMessages.InGameVenueSelectCanceled, Messages.Last());
            Assert.Empty(UISystem.Windows);

            UI.StartInGameVenueSelect(Handler, PlayerIndex.One);
            Run(1);
            Press(Buttons.A);
            // A confirms and hands over to the venue wizard, which is the only window left.
            Assert.Contains(UIMessages.InGameVenueSelectComfirmed, Messages);
            Assert.IsType<UIWizardVenueSetup>(UISystem.Windows.Single());
            Press(Buttons.DPadRight, Buttons.A);

            Assert.Equal(2, UISystem.CurrentPlayerData.GameMap);
            Assert.Empty(UISystem.Windows);
            // Picking a venue closes the wizard too. With no window open, Frame gives false, as it
            // does at set-up.
            Assert.False(Frame());
        }
    }
}
