/*
 * Builds the scoreboard shown at the end of a race or during a game, ranking up to 16 players. It
 * feeds their scores into the current map's ranking table and lays out one name plate per active
 * player. The constructor copies UISystem.PlayersInGameInfo into a private list so that sorting
 * leaves the shared array in place. It then calls UpdatePlayers, which Update calls again every
 * three seconds. Each frame Update works in a fixed order: an open venue wizard takes over, then
 * fading in, a short input lockout, fading out, eating a held B, refreshing, and finally button
 * input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

namespace UILibrary
{
    internal class UIScoreCard : UIWindow
    {
        /// <summary>
        /// Host and Online decide what A does. An online non-host signals readiness instead of
        /// leaving, and only hosts or offline players are shown the map-change X prompt.
        /// </summary>
        bool Host = false;
        private UIPictureWindow Background = null;
        private UIPictureWindow BackButton = null;
        private UIPictureWindow AButton = null;
        private UIPictureWindow BButton = null;
        private UIPictureWindow XButton = null;
        private UIPictureWindow WaitingButton = null;
        private UIPictureWindow Wins = null;
        private UITextLabel NextRound = null;
        /// <summary>
        /// Set by the A or B press and passed to the handler once the fade-out reaches zero.
        /// </summary>
        private UIMessages ExitMessage = UIMessages.None;
        /// <summary>
        /// Reused by SetTimeLeft to build the countdown text in place.
        /// </summary>
        StringBuilder StringToPass = new StringBuilder(25);
        /// <summary>
        /// Holds one plate per display position. Plates are created on first use, reused with Reset
        /// on later layouts, and hidden when not needed.
        /// </summary>
        UIRaceEndPlayer[] NamePlates = new UIRaceEndPlayer[16];
        bool FirstTimeThrough = true;
        /// <summary>
        /// Static and shared: while it is non-null, Update and Draw forward to this wizard instead
        /// of the scoreboard. The constructor clears it, so a new scoreboard never starts with an
        /// old wizard open.
        /// </summary>
        internal static UIWizardVenueSetup ChangeOptions = null;
        // Included to prevent spasming
        float BButtonLockout = 0.5f;

        bool IsInGameScorecard = false;
        /// <summary>
        /// Seconds until the next relayout; UpdatePlayers sets it back to 3 each time it runs.
        /// </summary>
        float RefreshTime = 3.0f;

        // Really stupid but...
        List<PlayerInGameInfo> PlayersInGameInfoSorted = new List<PlayerInGameInfo>();

        bool Online = false;

        public UIScoreCard(UIMessageHandler Handler, Microsoft.Xna.Framework.PlayerIndex Controller, bool IsScoreCard, bool IsOnline, bool IsHost)
        {
            ChangeOptions = null;
            Host = IsHost;
            Online = IsOnline;
            IsInGameScorecard = IsScoreCard;
            // Sets the controller used for this window's input globally on UISystem, not just for
            // this instance.
            UISystem.ActiveController = Controller;
            Callback = Handler;

            Background = new UIPictureWindow();
            if (UISystem.IsTeamPlay)
                Background.SetUp(128, 72, @"ScoreCard\Teams");
            else
                Background.SetUp(128, 72, @"ScoreCard\FreeForAll");

            AButton = new UIPictureWindow();
            BButton = new UIPictureWindow();
            XButton = new UIPictureWindow();
            WaitingButton = new UIPictureWindow();
            BackButton = new UIPictureWindow();

            // The x position subtracts the caption's width plus 40 from 1004, so the prompt and
            // its right-hand caption end near the same right edge whatever the text length.
            BackButton.SetUp(1004 - UISystem.GetTextLength(Fonts.Halloween22, "Close") - 20 - 20, 528, @"MessageBoxes\ArrowButton32Back");
            BackButton.SetCaption("Close", UIPictureWindow.CaptionTypes.Right, Fonts.Halloween22, Color.White);
            BackButton.SetVisible(false);
            Background.AddChild(BackButton);
            Wins = new UIPictureWindow();
            // Wins holds two images; UpdatePlayers shows the second one when team 1 outscores team
            // 0.
            Wins.SetUp(521, 464, @"ScoreCard\WinBlue", @"ScoreCard\WinGreen");
            Wins.Centered = UIPictureWindow.Center.LeftRight;
            Background.AddChild(Wins);
            Wins.SetVisible(false);

            if (IsInGameScorecard)
                BackButton.SetVisible(true);

            // Set up the buttons
            WaitingButton.SetUp(1004 - UISystem.GetTextLength(Fonts.Halloween22, "Start") - 20 - 20, 528, @"ScoreCard\Waiting");

            if (IsOnline)
            {
                if(IsHost)
                    AButton.SetUp(1004 - UISystem.GetTextLength(Fonts.Halloween22, "Start") - 20 - 20, 528, @"ScoreCard\Start");
                else
                    AButton.SetUp(1004 - UISystem.GetTextLength(Fonts.Halloween22, "Ready") - 20 - 20, 528, @"ScoreCard\Start");
            }
            else
                AButton.SetUp(1004 - UISystem.GetTextLength(Fonts.Halloween22, "Play Again") - 20 - 20, 528, @"ScoreCard\Start");

            // Uses the same right-aligned formula halved, which moves the Quit prompt to roughly
            // the middle of the bottom row.
            BButton.SetUp((1004 - UISystem.GetTextLength(Fonts.Halloween22, "Quit") - 20 - 20) / 2, 528, @"ScoreCard\Quit");

            XButton.SetUp(40, 528, @"ScoreCard\ChangeMap");

            // All action prompts start hidden. Update reveals them when BButtonLockout runs out,
            // except in the in-game scorecard.
            AButton.SetVisible(false);
            BButton.SetVisible(false);
            XButton.SetVisible(false);
            WaitingButton.SetVisible(false);

            Background.AddChild(AButton);
            Background.AddChild(BButton);
            Background.AddChild(XButton);
            Background.AddChild(WaitingButton);

            NextRound = new UITextLabel();
            NextRound.SetUp(585, 526, "Next Game:", Fonts.Halloween22, Color.White);
            Background.AddChild(NextRound);
            NextRound.SetVisible(false);

            // Stupid list
            for (int i = 0; i < 16; i++)
            {
                // Sixteen new entries are added and filled by value below, so
                // PlayersInGameInfoSorted can be sorted without reordering
                // UISystem.PlayersInGameInfo. PlayerNumber is copied later by UpdatePlayers,
                // before any plate reads it.
                PlayersInGameInfoSorted.Add(new PlayerInGameInfo());
            }
            for (int i = 0; i < 16; i++)
            {
                PlayersInGameInfoSorted[i].IsActive = UISystem.PlayersInGameInfo[i].IsActive;
                PlayersInGameInfoSorted[i].IsLocalPlayer = UISystem.PlayersInGameInfo[i].IsLocalPlayer;
                PlayersInGameInfoSorted[i].IsPlaying = UISystem.PlayersInGameInfo[i].IsPlaying;
                PlayersInGameInfoSorted[i].Name = UISystem.PlayersInGameInfo[i].Name;
                PlayersInGameInfoSorted[i].Score = UISystem.PlayersInGameInfo[i].Score;
                PlayersInGameInfoSorted[i].Team = UISystem.PlayersInGameInfo[i].Team;
            }
            // The order comes from PlayerInGameInfo's own comparison.
            PlayersInGameInfoSorted.Sort();

            // Update the Ranking data
            for (int i = 0; i < 16; i++)
            {
                if (PlayersInGameInfoSorted[i] == null)
                    continue;

                // LastRank is cleared for every entry, but only active players who are playing get
                // their score recorded in the map's ranking table.
                PlayersInGameInfoSorted[i].LastRank = -1;
                if (PlayersInGameInfoSorted[i].IsPlaying == false)
                    continue;
                if (PlayersInGameInfoSorted[i].IsActive == false)
                    continue;
                UISystem.RankingData[UISystem.MapNumber].Update(PlayersInGameInfoSorted[i].Name, PlayersInGameInfoSorted[i].Score);
            }

            // Resort and Save
            // This will also include updated scores
            UISystem.RankingData[UISystem.MapNumber].Sort();
            // The current map's ranking table is updated and saved here, as UpdatePlayers below
            // does.
            UISystem.RankingData[UISystem.MapNumber].Save(UISystem.MapNumber);

            // Now update the Scorecards
            UpdatePlayers(true);

            // The end-of-race card fades in from zero and saves player data. The in-game card
            // appears fully opaque at once.
            if (!IsInGameScorecard)
            {
                FadingIn = true;
                Background.SetWindowAlpha(0);
                // Save Data at this point
                UISystem.SavePlayerData();
            }
            else
            {
                FadingIn = false;
                Background.SetWindowAlpha(1.0f);
            }
        }

        /// <summary>
        /// Update....this allows you to hit X to change the maps this round (nifty, eh?)
        /// </summary>
        /// <param name="TimePassed"></param>
        /// <returns></returns>
        public override bool Update(float TimePassed)
        {
            // An open venue wizard receives the whole update, and its return value is passed on
            // unchanged.
            if (ChangeOptions != null)
            {
                return ChangeOptions.Update(TimePassed);
            }

            if (FadingIn)
            {
                FadeTimer += TimePassed * UISystem.FADE_SPEED;
                if (FadeTimer >= 1.0f)
                {
                    FadeTimer = 1.0f;
                    FadingIn = false;
                }
                Background.SetWindowAlpha(FadeTimer);

                // Name plates take the background's alpha so that they fade together.
                for (int i = 0; i < 16; i++)
                {
                    if (NamePlates[i] != null)
                        NamePlates[i].SetWindowAlpha(FadeTimer);
                }
            }

            // Only do this AFTER the original input. We need to wait for the B finish
            // So we are not restarting the timer.
            if (BButtonLockout > 0)
            {
                // The lockout counts down 0.5 seconds after the card appears, and until it expires
                // every frame returns here before any input is read. When it expires the prompts
                // are shown, with X shown only for hosts or offline play.
                BButtonLockout -= TimePassed;
                if (BButtonLockout <= 0)
                {
                    BButtonLockout = 0;
                    if (IsInGameScorecard)
                    {
                        // No buttons in ingame scorecard
                    }
                    else
                    {
                        BButton.SetVisible(true);
                        AButton.SetVisible(true);
                        if ((Online == true) && (Host == false))
                            XButton.SetVisible(false);
                        else
                            XButton.SetVisible(true);
                    }
                }

                return true;// Eat all inputs so user cant...start a new game?
            }

            if (FadingOut)
            {
                FadeTimer -= TimePassed * UISystem.FADE_SPEED;
                if (FadeTimer <= 0)
                {
                    FadeTimer = 0.0f;
                    FadingOut = false;
                    // The handler gets the stored exit choice with zero arguments and
                    // UISystem.RaceComplete is cleared. This is the only path in Update that
                    // returns false.
                    Callback(GUID, ExitMessage, 0, 0);
                    UISystem.RaceComplete = null;
                    return false;
                }
                Background.SetWindowAlpha(FadeTimer);

                for (int i = 0; i < 16; i++)
                {
                    if (NamePlates[i] != null)
                        NamePlates[i].SetWindowAlpha(FadeTimer);
                }
                return true;
            }

            // After the lockout, input stays eaten until a frame in which B is released on every
            // controller, so a B still held from the previous screen cannot trigger Quit.
            if (FirstTimeThrough == true)
            {
                if (UISystem.InputSystem.HasBBeenPressedOnAnyController() == false)
                    FirstTimeThrough = false;
                return true;// Eat the input
            }

            // Refresh the list
            RefreshTime -= TimePassed;
            // Every 3 seconds the plates are rebuilt from the live player data; UpdatePlayers
            // resets the timer.
            if (RefreshTime <= 0)
            {
                UpdatePlayers(true);
            }

            if (IsInGameScorecard)
            {
                // The in-game scorecard closes on Back or B by hiding itself, rather than fading
                // out or calling the handler.
                if (UISystem.InputSystem.BackPressed(UISystem.ActiveController) == true ||
                    UISystem.InputSystem.BPressed(UISystem.ActiveController) == true)
                {
                    SetVisible(false);// Close the scoreboard
                    return true;
                }
            }

            if ((AButton.Visible == true) && UISystem.InputSystem.APressed(UISystem.ActiveController) == true)
            {
                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
                if (IsInGameScorecard == true)
                {
                    SetVisible(false);// Close the scoreboard
                    return true;
                }
                // An online non-host only announces readiness: the A prompt is swapped for the
                // waiting one and the handler is told immediately, without fading out.
                if ((Online == true) && (Host == false))
                {
                    AButton.SetVisible(false);
                    WaitingButton.SetVisible(true);
                    Callback(GUID, UIMessages.RaceEndPlayerReady, 0, 0);
                }
                else
                {
                    ExitMessage = UIMessages.RaceCompletePlayAgain;
                    FadingOut = true;
                }
            }

            // This check runs after A's, so pressing A and B in the same frame leaves
            // ExitToTitleRequested as the exit message.
            if ((BButton.Visible == true) && UISystem.InputSystem.BPressed(UISystem.ActiveController) == true)
            {
                Online = false;
                Host = false;

                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
                ExitMessage = UIMessages.ExitToTitleRequested;
                FadingOut = true;
            }

            if ((XButton.Visible == true) && UISystem.InputSystem.XPressed(UISystem.ActiveController) == true)
            {
                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
                // From the next frame, Update and Draw forward to this wizard, which runs in
                // race-end mode and is given the same handler.
                ChangeOptions = new UIWizardVenueSetup(Callback, UISystem.ActiveController, UISystem.Content, UIWizardVenueSetup.VenueSetupMode.RaceEnd);
            }

            base.Update(TimePassed);

            return true;
        }

        public override void Draw(float TimePassed)
        {
            if (ChangeOptions != null)
            {
                ChangeOptions.Draw(TimePassed);
            }
            else
            {
                UISystem.DrawBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
                Background.Draw(UISystem.DrawBatch);

                // Each plate's background is drawn in the same batch, after the card itself.
                for (int i = 0; i < 16; i++)
                {
                    if (NamePlates[i] == null)
                        continue;
                    NamePlates[i].Background.Draw(UISystem.DrawBatch);
                }

                UISystem.DrawBatch.End();
            }
        }

        /// <summary>
        /// Example: HowMany = 5 shows "Next Game: 5". The builder is emptied first so that earlier
        /// counts do not pile up in the text.
        /// </summary>
        internal void SetTimeLeft(int HowMany)
        {
            StringToPass.Remove(0, StringToPass.Length);
            StringToPass.Append("Next Game: ");
            StringToPass.Append(HowMany);
            NextRound.SetText(StringToPass.ToString());
            NextRound.SetVisible(true);
        }

        /// <summary>
        /// Marks this card as the host's and shows the Start and map-change prompts.
        /// </summary>
        internal void SetAsHost()
        {
            Host = true;
            if (Host)
            {
                AButton.SetVisible(true);
                XButton.SetVisible(true);
            }
            else
            {
                XButton.SetVisible(false);
            }
        }

        internal void CloseRaceComplete()
        {
        }

        /// <summary>
        /// Rebuilds the plates from the live player data. It copies and re-sorts the data, records
        /// scores in the current map's ranking table and saves it, stores each player's table rank,
        /// then lays out the plates. Passing false for NoRefade replays the fade-in from alpha 0
        /// and saves player data again.
        /// </summary>
        internal void UpdatePlayers(bool NoRefade)
        {
            RefreshTime = 3.0f;

            BackButton.SetVisible(IsInGameScorecard);

            // Horrible code here
            int CurrentRank = 1;

            int Teams0Score = 0, Teams1Score = 0;
            int NumberOfPlayers = 0;
            int TempX, TempY;
            bool FirstPlayer = true;
            float ExactLastScore = 0.0f;
            int j = 0;

            int i;
            for (i = 0; i < 16; i++)
            {
                // Slots that are null in the shared array keep their previously copied values.
                if (UISystem.PlayersInGameInfo[i] != null)
                {
                    PlayersInGameInfoSorted[i].IsActive = UISystem.PlayersInGameInfo[i].IsActive;
                    PlayersInGameInfoSorted[i].IsLocalPlayer = UISystem.PlayersInGameInfo[i].IsLocalPlayer;
                    PlayersInGameInfoSorted[i].IsPlaying = UISystem.PlayersInGameInfo[i].IsPlaying;
                    PlayersInGameInfoSorted[i].Name = UISystem.PlayersInGameInfo[i].Name;
                    PlayersInGameInfoSorted[i].Score = UISystem.PlayersInGameInfo[i].Score;
                    PlayersInGameInfoSorted[i].Team = UISystem.PlayersInGameInfo[i].Team;
                    PlayersInGameInfoSorted[i].PlayerNumber = UISystem.PlayersInGameInfo[i].PlayerNumber;
                }
            }
            PlayersInGameInfoSorted.Sort();

            // Update the Ranking data, which is used to get the player's rank
            for (i = 0; i < 16; i++)
            {
                if (PlayersInGameInfoSorted[i] == null)
                    continue;
                PlayersInGameInfoSorted[i].LastRank = -1;
                if (PlayersInGameInfoSorted[i].IsPlaying == false)
                    continue;
                if (PlayersInGameInfoSorted[i].IsActive == false)
                    continue;
                UISystem.RankingData[UISystem.MapNumber].Update(PlayersInGameInfoSorted[i].Name, PlayersInGameInfoSorted[i].Score);
            }
            UISystem.RankingData[UISystem.MapNumber].Sort();
            UISystem.RankingData[UISystem.MapNumber].Save(UISystem.MapNumber);

            // Now update the ones we are supposed to
            for (i = 0; i < 16; i++)
            {
                if (PlayersInGameInfoSorted[i] == null)
                    continue;
                PlayersInGameInfoSorted[i].CurrentRank = -1;
                if (PlayersInGameInfoSorted[i].IsPlaying == false)
                    continue;
                if (PlayersInGameInfoSorted[i].IsActive == false)
                    continue;
                // CurrentRank on each entry holds the map table rank. The plates below are given
                // the local CurrentRank computed from this round's scores instead.
                PlayersInGameInfoSorted[i].CurrentRank = UISystem.RankingData[UISystem.MapNumber].GetGamertagsRank(PlayersInGameInfoSorted[i].Name);
            }

            // Determine how many Players are playing
            NumberOfPlayers = 0;
            for (i = 0; i < 16; i++)
            {
                if (PlayersInGameInfoSorted[i] == null)
                    continue;
                if (PlayersInGameInfoSorted[i].IsPlaying == false)
                    continue;
                if (PlayersInGameInfoSorted[i].IsActive == false)
                    continue;
                NumberOfPlayers++;
            }

            if (!UISystem.IsTeamPlay)
            {
                TempX = 183;
                TempY = 157;

                // Every existing plate is hidden first, so plates for players who have left stay
                // hidden after the relayout.
                for (i = 0; i < 16; i++)
                {
                    if (NamePlates[i] != null)
                    {
                        NamePlates[i].SetVisible(false);
                        NamePlates[i].Background.SetVisible(false);
                    }
                }

                j = 0;
                for (i = 0; i < 16; i++)
                {
                    if (PlayersInGameInfoSorted[i] == null)
                        continue;
                    if (PlayersInGameInfoSorted[i].IsPlaying == false)
                        continue;
                    if (PlayersInGameInfoSorted[i].IsActive == false)
                        continue;

                    // The rank only advances when a score is lower than the previous listed
                    // player's, so equal scores share a rank: scores 50, 50, 30 in that order get
                    // ranks 1, 1, 2.
                    if (FirstPlayer == false)
                    {
                        if (PlayersInGameInfoSorted[i].Score < ExactLastScore)
                            CurrentRank++;
                    }

                    // Lays plates out in two columns of eight. For j above 7 the base y of -163
                    // puts j = 8 at -163 + 320 = 157, the same top row as the left column, and j =
                    // 15 at 437.
                    if (j > 7)
                    {
                        TempX = 678;
                        TempY = -163;
                    }
                    else
                    {
                        TempX = 183;
                        TempY = 157;
                    }

                    // Plates are indexed by display position j, not by player slot.
                    if (NamePlates[j] == null)
                    {
                        NamePlates[j] = new UIRaceEndPlayer(TempX, TempY + (j * 40), CurrentRank, PlayersInGameInfoSorted[i].PlayerNumber);
                        Background.AddChild(NamePlates[j]);
                    }
                    else
                    {
                        NamePlates[j].Reset(TempX, TempY + (j * 40), CurrentRank, PlayersInGameInfoSorted[i].PlayerNumber);
                    }

                    FirstPlayer = false;
                    ExactLastScore = PlayersInGameInfoSorted[i].Score;

                    NamePlates[j].SetVisible(true);
                    NamePlates[j].Background.SetVisible(true);

                    j++;
                }
            }
            else
            {
                TempX = 183;
                TempY = 157;

                int TempX2 = 678;
                int TempY2 = 157;

                for (i = 0; i < 16; i++)
                {
                    if (NamePlates[i] != null)
                    {
                        NamePlates[i].SetVisible(false);
                        NamePlates[i].Background.SetVisible(false);
                    }
                }

                for (i = 0; i < 16; i++)
                {
                    if (PlayersInGameInfoSorted[i] == null)
                        continue;
                    if (PlayersInGameInfoSorted[i].IsPlaying == false)
                        continue;
                    if (PlayersInGameInfoSorted[i].IsActive == false)
                        continue;

                    if (FirstPlayer == false)
                    {
                        if (PlayersInGameInfoSorted[i].Score < ExactLastScore)
                            CurrentRank++;
                    }

                    // Team scores are summed only in team play; in free-for-all both sums stay 0.
                    if (PlayersInGameInfoSorted[i].Team == 0)
                    {
                        Teams0Score += PlayersInGameInfoSorted[i].Score;
                    }
                    else
                    {
                        Teams1Score += PlayersInGameInfoSorted[i].Score;
                    }

                    // Team 0 fills the left column and any other team fills the right. Each column
                    // steps down 40 pixels from y = 157 on its own.
                    if (PlayersInGameInfoSorted[i].Team == 0)
                    {
                        if (NamePlates[j] == null)
                        {
                            NamePlates[j] = new UIRaceEndPlayer(TempX, TempY, CurrentRank, PlayersInGameInfoSorted[i].PlayerNumber);
                            Background.AddChild(NamePlates[j]);
                        }
                        else
                        {
                            NamePlates[j].Reset(TempX, TempY, CurrentRank, PlayersInGameInfoSorted[i].PlayerNumber);
                        }
                        TempY += 40;
                    }
                    else
                    {
                        if (NamePlates[j] == null)
                        {
                            NamePlates[j] = new UIRaceEndPlayer(TempX2, TempY2, CurrentRank, PlayersInGameInfoSorted[i].PlayerNumber);
                            Background.AddChild(NamePlates[j]);
                        }
                        else
                        {
                            NamePlates[j].Reset(TempX2, TempY2, CurrentRank, PlayersInGameInfoSorted[i].PlayerNumber);
                        }
                        TempY2 += 40;
                    }

                    FirstPlayer = false;
                    ExactLastScore = PlayersInGameInfoSorted[i].Score;

                    NamePlates[j].SetVisible(true);
                    NamePlates[j].Background.SetVisible(true);

                    j++;
                }
            }

            // Equal team totals hide the Wins image, which is always the case in free-for-all
            // because both sums stay 0.
            if (IsInGameScorecard == false)
            {
                Wins.SetVisible(true);
                Wins.ShowSecondImage = false;

                if (Teams1Score > Teams0Score)
                    Wins.ShowSecondImage = true;

                if (Teams1Score == Teams0Score)
                    Wins.SetVisible(false);

                if (!NoRefade)
                {
                    FadingIn = true;
                    Background.SetWindowAlpha(0);
                    // Save Data at this point
                    UISystem.SavePlayerData();
                }
            }
            else
            {
                FadingIn = false;
                Wins.SetVisible(false);
            }
        }
    }
}
