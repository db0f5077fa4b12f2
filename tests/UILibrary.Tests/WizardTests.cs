/*
 * Drives the play-mode wizard with pad One and stands in for the game by calling the
 * SetQuickMatchStatus, SetHostGameStatus, SetJoinResults and SetJoinStatus methods at the point
 * where the real game would report back. Each test opens the wizard with Handler, then checks the
 * messages sent, the values saved into CurrentPlayerData and which window stays in front. The
 * network paths need the paid, signed-in setup from OpenPaidWizard, while the offline and venue
 * tests also run in trial mode. Sessions builds the fake search results that the join list pages
 * through.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace UILibrary.Tests
{
    /// <summary>
    /// The play-mode wizard: offline play, the venue and game-type pickers, and the network paths
    /// with the results the game reports back.
    /// </summary>
    public class WizardTests : UITest
    {
        /// <summary>
        /// Turns trial mode off and signs in before the wizard opens, because the network options
        /// are checked against that state.
        /// </summary>
        private void OpenPaidWizard()
        {
            Guide.IsTrialMode = false;
            SignIn();
            UI.OpenWizard(Handler, PlayerIndex.One);
        }

        [Fact]
        public void OfflineGoesThroughVenueAndGameTypeSavesTheProfileAndStartsSinglePlayer()
        {
            Guide.IsTrialMode = false;
            UISystem.CurrentPlayerData.Device = ChooseDevice();
            string Tag = SignIn().Gamertag;
            UI.OpenWizard(Handler, PlayerIndex.One);
            // Messages[0] is the message sent when the wizard opens, and the venue picker's start
            // comes second.
            Assert.Equal(UIMessages.WizardVenueSelectionStarted, Messages[1]);

            Press(Buttons.A);
            Assert.Equal(UIMessages.WizardLocationLevelChanged, Messages.Last());
            // The two presses accept a venue and then a game type, and this finishes the offline
            // path.
            Press(Buttons.A, Buttons.A);

            Assert.Equal(new[] { UIMessages.StartSinglePlayer, UIMessages.WizardFinished }, Messages.Skip(Messages.Count - 2));
            // The saved profile takes its name from the signed-in gamer.
            Assert.Equal(Tag, UISystem.CurrentPlayerData.PlayerName);
            Assert.NotNull(Saved("Player Data"));
            Assert.Empty(UISystem.Windows);
        }

        [Fact]
        public void YTogglesSystemLinkAndXboxLiveAndBGoesBackToTheTitle()
        {
            UI.OpenWizard(Handler, PlayerIndex.One);
            // The first message stands for the network mode the wizard opened in, so two Y presses
            // must bring it back.
            UIMessages Opening = Messages[0];

            Press(Buttons.Y);
            Assert.NotEqual(Opening, Messages.Last());
            Press(Buttons.Y);
            Assert.Equal(Opening, Messages.Last());
            Press(Buttons.B);

            Assert.Equal(UIMessages.ExitToTitleRequested, Messages.Last());
            Assert.Empty(UISystem.Windows);
        }

        [Fact]
        public void InTrialTwoVenuesAreLockedAndANightVenueSetsNightAndIsSaved()
        {
            UI.OpenWizard(Handler, PlayerIndex.One);
            Press(Buttons.A);
            // In trial mode the first venue is locked and is highlighted when the picker opens.
            Assert.True(Shows(@"Wizard\MapSelect\Locked\WarehouseLitSelected"));
            Assert.True(Shows(@"Wizard\MapSelect\Locked\OutdoorNight"));

            Press(Buttons.A);
            Assert.True(Shows("You must select a map that is unlocked."));
            // B closes the warning, Down moves to an unlocked venue, and A accepts it, which sets
            // night time and GameMap 1.
            Press(Buttons.B, Buttons.DPadDown, Buttons.A);

            Assert.True(UISystem.IsNightTime);
            Assert.Equal(1, UISystem.CurrentPlayerData.GameMap);
            Assert.IsType<UIWizardGameOptions>(UISystem.Windows[0]);
        }

        [Fact]
        public void TheGameTypePickerReportsEachTypeAndSavesTheChosenOne()
        {
            UI.OpenWizard(Handler, PlayerIndex.One);
            Press(Buttons.A, Buttons.DPadRight, Buttons.A);
            // Clearing the list here leaves only the messages from moving inside the game-type
            // picker.
            Messages.Clear();

            Press(Buttons.DPadRight, Buttons.DPadDown, Buttons.DPadRight, Buttons.DPadLeft);
            Assert.Equal(new[] { UIMessages.FreeForAll16PlayersSelected, UIMessages.Team16PlayersSelected, UIMessages.FreeForAll8PlayersSelected, UIMessages.Team16PlayersSelected }, Messages);
            Press(Buttons.A);

            // The type highlighted last was Team16PlayersSelected, and accepting it stores 3.
            Assert.Equal(3, UISystem.CurrentPlayerData.GameType);
            Assert.Equal(UIMessages.WizardFinished, Messages.Last());
        }

        [Fact]
        public void QuickMatchSearchesAsksToSearchAgainOnFailureAndStartsOnSuccess()
        {
            OpenPaidWizard();
            Press(Buttons.DPadDown, Buttons.A);
            Assert.Equal(UIMessages.QuickMatchStartSearch, Messages.Last());
            Assert.True(Shows("Searching for a game to join..."));

            // false stands in for the game reporting that its search found nothing. Run(1) then
            // draws the box that asks to search again.
            UI.SetQuickMatchStatus(false);
            Run(1);
            Assert.True(Shows("No online games were found."));
            Assert.True(Shows("Search Again"));
            Press(Buttons.A);
            Assert.Equal(2, Messages.Count(Message => Message == UIMessages.QuickMatchStartSearch));

            UI.SetQuickMatchStatus(true);
            // No frame runs after a successful status, so the windows close during the call
            // itself.
            Assert.Equal(UIMessages.QuickMatchStartGame, Messages.Last());
            Assert.Empty(UISystem.Windows);
        }

        [Fact]
        public void HostPicksVenueAndGameTypeThenWaitsForTheGamesResult()
        {
            OpenPaidWizard();
            // Right and A pick hosting, A accepts the venue, and Right and A pick the game type,
            // which sends StartHostPublic with Data1 set to 1.
            Press(Buttons.DPadRight, Buttons.A, Buttons.A, Buttons.DPadRight, Buttons.A);
            Assert.Equal(UIMessages.StartHostPublic, Messages.Last());
            Assert.Equal(1, Data1.Last());

            UI.SetHostGameStatus(false);
            Run(1);
            Assert.True(Shows("An online session could not be started."));
            // B dismisses the failure box and A asks to host again, so StartHostPublic is sent a
            // second time.
            Press(Buttons.B, Buttons.A);
            Assert.Equal(2, Messages.Count(Message => Message == UIMessages.StartHostPublic));

            UI.SetHostGameStatus(true);
            Assert.Empty(UISystem.Windows);
            // The host path finishes without WizardFinished, unlike the offline path.
            Assert.DoesNotContain(UIMessages.WizardFinished, Messages);
        }

        [Fact]
        public void BackFromTheHostGameTypeReturnsToTheHostVenueStep()
        {
            OpenPaidWizard();
            // B on the host game-type step must go back to the host venue picker and must not
            // leave the wizard.
            Press(Buttons.DPadRight, Buttons.A, Buttons.A, Buttons.B);

            Press(Buttons.A, Buttons.A);

            Assert.Equal(UIMessages.StartHostPublic, Messages.Last());
            Assert.DoesNotContain(UIMessages.StartSinglePlayer, Messages);
            Assert.DoesNotContain(UIMessages.WizardFinished, Messages);
            // The game-options window stays in front while the game has not yet reported the host
            // result.
            Assert.IsType<UIWizardGameOptions>(UISystem.Windows[0]);
        }

        /// <summary>
        /// Builds Count sessions named Host0 upward, each with three gamers and four public and one
        /// private open slots, and with property 4 alternating between 0 and 1.
        /// </summary>
        private static AvailableNetworkSessionCollection Sessions(int Count)
        {
            List<AvailableNetworkSession> Found = new List<AvailableNetworkSession>();
            for (int i = 0; i < Count; i++)
            {
                AvailableNetworkSession Session = new AvailableNetworkSession();
                Session.HostGamertag = "Host" + i;
                Session.CurrentGamerCount = 3;
                Session.OpenPublicGamerSlots = 4;
                Session.OpenPrivateGamerSlots = 1;
                Session.SessionProperties[3] = 1;
                Session.SessionProperties[4] = i % 2;
                Session.SessionProperties[5] = 2;
                Found.Add(Session);
            }
            return new AvailableNetworkSessionCollection(Found);
        }

        [Fact]
        public void JoinSearchesListsSessionsFourAtATimeAndJoinsTheChosenOne()
        {
            OpenPaidWizard();
            Press(Buttons.DPadUp, Buttons.A);
            Run(1);
            Assert.Equal(UIMessages.JoinGameBeginSearch, Messages.Last());

            // Six sessions don't fit on one page, so Host0 to Host3 show together with the
            // MoreDown arrow.
            UI.SetJoinResults(Sessions(6));
            Frame();
            Assert.True(Shows("Host3"));
            Assert.False(Shows("Host4"));
            // The expected "3 of 8" equals the three current gamers plus four public and one
            // private open slots.
            Assert.True(Shows("Teams - Players: 3 of 8"));
            Assert.True(Shows(@"Multiplayer\MoreDown"));
            // Four presses down move past the first page, so the list scrolls until Host4 shows
            // and Host0 no longer does.
            Press(Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown, Buttons.DPadDown);
            Assert.True(Shows("Host4"));
            Assert.False(Shows("Host0"));
            Press(Buttons.A);
            Assert.Equal(UIMessages.JoinGameStart, Messages.Last());
            // Data1 carries the index of the chosen session, here the fifth of six.
            Assert.Equal(4, Data1.Last());

            UI.SetJoinStatus(true);
            Assert.Empty(UISystem.Windows);
        }

        [Fact]
        public void JoinReportsNoSessionsAndAFailedConnection()
        {
            OpenPaidWizard();
            Press(Buttons.DPadUp, Buttons.A);
            Run(1);

            UI.SetJoinResults(Sessions(0));
            Run(1);
            Assert.True(Shows("No online sessions were found."));
            // A on the empty-results box starts a second search.
            Press(Buttons.A);
            Run(1);
            Assert.Equal(2, Messages.Count(Message => Message == UIMessages.JoinGameBeginSearch));

            UI.SetJoinResults(Sessions(1));
            Frame();
            // Y searches again, keeping the input.
            Hold(PlayerIndex.One, Buttons.Y);
            Frame();
            Hold(PlayerIndex.One);
            // Frame returns what Update reports, and true means the UI still has input focus after
            // Y.
            Assert.True(Frame());
            Run(2);
            Assert.Equal(3, Messages.Count(Message => Message == UIMessages.JoinGameBeginSearch));
            UI.SetJoinResults(Sessions(1));
            Frame();
            Press(Buttons.A);
            UI.SetJoinStatus(false);
            Run(1);
            // false stands in for the game failing to connect, so the wizard shows its connection
            // error.
            Assert.True(Shows("An error occurred while connecting to the game."));
        }
    }
}
