/*
 * Drives the in-game heads-up display: health blips, rank, score, kills, timer, team scores and a
 * pumpkin battery meter, all placed on a 1280 by 720 background that fades in. Game code pushes
 * values in through the Set, Add and Remove methods. Most of these write either to the shared
 * UISystem.PlayersInGameInfo table or to fields that Draw reads. Each Update copies that table
 * into the static SortablePlayerScores list, sorts it and works out the local player's rank. Draw
 * spells each number out as a row of preloaded digit textures. Pressing Back while no pause menu
 * is open shows a score card, and while the card is visible it takes over Update.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace UILibrary
{
    internal class UIHud : UIWindow
    {
        /// <summary>
        /// Holds one entry per player slot, 16 in all, filled by the constructor and re-sorted
        /// every Update to work out the local player's rank. Being static, it is emptied by each
        /// new HUD before its 16 entries are added.
        /// </summary>
        static internal List<SortablePlayerScore> SortablePlayerScores = new List<SortablePlayerScore>(16);
        /// <summary>
        /// Static flag that each new HUD resets to false.
        /// </summary>
        static public bool ReverseSort = false;

        /// <summary>
        /// Meter pictures that SetBatteryPower picks by charge level; Flash is used while the meter
        /// is overcharged and glowing.
        /// </summary>
        Texture2D PumpkinFlash;
        Texture2D PumpkinOrange;
        Texture2D PumpkinYellow;
        Texture2D PumpkinRed;
        Texture2D PumpkinDarkRed;

        /// <summary>
        /// Values for player slot 0 as last passed to SetPlayerScore and SetPlayerKills; Draw skips
        /// either one when it is below zero.
        /// </summary>
        int Score = 0;
        int Kills = 0;
        int OrangeScore = 0;
        int GreenScore = 0;

        UIGridFrameWindow Background = null;

        StringBuilder StringToPass = new StringBuilder(25);
        /// <summary>
        /// Draw clears and refills StringToPassDraw for each number it shows; SetTime does the same
        /// with StringToPassTimer.
        /// </summary>
        StringBuilder StringToPassDraw = new StringBuilder(25);
        StringBuilder StringToPassTimer = new StringBuilder(25);

        UIPictureWindow HealthText = null;
        /// <summary>
        /// One blip per health point, up to 3; each blip shows its green image, or its red image
        /// when ShowSecondImage is set.
        /// </summary>
        UIPictureWindow[] HealthBlips = new UIPictureWindow[3];
        UIPictureWindow RankText = null;
        UIPictureWindow ScoreText = null;
        UIPictureWindow KillsText = null;
        UIPictureWindow PumpkinMeter = null;
        UIPictureWindow PumpkinGlow = null;
        UIPictureWindow TeamsText = null;
        UIScoreCard ScoreCard = null;

        /// <summary>
        /// Digit textures indexed by digit value 0 to 9; NumbersTime has one more entry, index 10,
        /// which holds the colon.
        /// </summary>
        Texture2D[] NumbersWhite = new Texture2D[10];
        Texture2D[] NumbersOrange = new Texture2D[10];
        Texture2D[] NumbersGreen = new Texture2D[10];
        Texture2D[] NumbersTime = new Texture2D[11];
        Texture2D[] NumbersRank = new Texture2D[20];

        bool ShowAllNamePlates = false;
        /// <summary>
        /// The three notification wait timers count down in Update only while they are positive.
        /// </summary>
        float CountdownWaitTimer = 0.0f;
        float NotificationWaitTimer = 0.0f;
        float NotificationFadeTimer = 0.0f;
        float NotificationTooHighWaitTimer = 0.0f;
        float NotificationTooHighFadeTimer = 0.0f;
        float NotificationRangeWaitTimer = 0.0f;
        float NotificationRangeFadeTimer = 0.0f;
        /// <summary>
        /// While BatteryGlowing is set, this runs from 0 to 2 and drives the glow alpha up and then
        /// back down.
        /// </summary>
        float BatteryGlowTimer = 0.0f;
        bool BatteryGlowing = false;

        string TimeToDisplay = "";
        /// <summary>
        /// RankToDisplay is rebuilt every Update. LastRankToDisplay holds the rank whose picture
        /// RankText currently shows, so the picture is swapped only when the rank changes.
        /// </summary>
        int RankToDisplay = 1;
        int LastRankToDisplay = 1;

        /// <summary>
        /// Holds the characters of the number being drawn; an int needs at most 10 digit slots,
        /// well under 100.
        /// </summary>
        char[] Numbers = new char[100];
        /// <summary>
        /// Shared draw position: Draw sets Y for each row and advances X after each glyph.
        /// </summary>
        Vector2 NumberVector = Vector2.Zero;

        Color BatteryFullColor = new Color(0.0f, 1.0f, 0.0f, 0.5f);
        Color Battery3QColor = new Color(0.5f, 1.0f, 0.0f, 0.5f);
        Color BatteryHalfColor = new Color(1.0f, 1.0f, 0.0f, 0.5f);
        Color Battery1QColor = new Color(1.0f, 0.5f, 0.0f, 0.5f);
        Color BatteryEmptyColor = new Color(1.0f, 0.0f, 0.0f, 0.5f);
        
        public UIHud(UIMessageHandler Handler)
        {
            SortablePlayerScores.Clear();
            for (int i = 0; i < 16; i++)
            {
                SortablePlayerScores.Add(new SortablePlayerScore());
            }

            PumpkinFlash = UISystem.Content.Load<Texture2D>(@"HUD\Pumpkins\Flash");
            PumpkinOrange = UISystem.Content.Load<Texture2D>(@"HUD\Pumpkins\Orange");
            PumpkinYellow = UISystem.Content.Load<Texture2D>(@"HUD\Pumpkins\Yellow");
            PumpkinRed = UISystem.Content.Load<Texture2D>(@"HUD\Pumpkins\Red");
            PumpkinDarkRed = UISystem.Content.Load<Texture2D>(@"HUD\Pumpkins\DarkRed");

            Background = new UIGridFrameWindow();
            // Full-screen frame; every HUD picture except the score card is added to it as a
            // child, and Update fades it with SetWindowAlpha.
            Background.CreateNoTitle(0, 0, 1280, 720, "");

            Callback = Handler;

            for (int i = 0; i < 10; i++)
            {
                // Asset names are built from the loop index, so digit d is stored at index d of
                // each array.
                NumbersWhite[i] = UISystem.Content.Load<Texture2D>(@"HUD\Numbers\White\N" + i);
                NumbersOrange[i] = UISystem.Content.Load<Texture2D>(@"HUD\Numbers\Orange\N" + i);
                NumbersGreen[i] = UISystem.Content.Load<Texture2D>(@"HUD\Numbers\Green\N" + i);
                NumbersTime[i] = UISystem.Content.Load<Texture2D>(@"HUD\TimeNumbers\N" + i);
            }

            // Index 10 holds the colon, which Draw selects for the ':' character.
            NumbersTime[10] = UISystem.Content.Load<Texture2D>(@"HUD\TimeNumbers\Colon");

            // Ranks run from 1 to 16, one for each player slot, so slots 0 and 17 to 19 stay null.
            // Update indexes this array by the computed rank.
            for (int i = 1; i < 17; i++)
            {
                NumbersRank[i] = UISystem.Content.Load<Texture2D>(@"HUD\RankNumbers\R" + i);
            }

            HealthText = new UIPictureWindow();
            HealthText.SetUp(922, 614, @"HUD\HealthText");
            Background.AddChild(HealthText);

            // The blips sit 43 pixels apart, at x = 1027, 1070 and 1113.
            int PositionX = 1027;
            for (int i = 0; i < 3; i++)
            {
                HealthBlips[i] = new UIPictureWindow();
                HealthBlips[i].SetUp(PositionX + i * 43, 614, @"HUD\HealthBlipGreen", @"HUD\HealthBlipRed");
                HealthBlips[i].ShowSecondImage = false;
                Background.AddChild(HealthBlips[i]);
            }

            RankText = new UIPictureWindow();
            // Starts on the rank 1 picture, which matches the initial LastRankToDisplay of 1.
            RankText.SetUp(128, 538, @"HUD\RankNumbers\R1");
            Background.AddChild(RankText);

            ScoreText = new UIPictureWindow();
            // The first image is for the orange team and the second for the green team; the
            // constructor and SetPlayerTeam switch between them.
            ScoreText.SetUp(128, 575, @"HUD\ScoreTextOrange", @"HUD\ScoreTextGreen");
            ScoreText.ShowSecondImage = false;
            Background.AddChild(ScoreText);

            KillsText = new UIPictureWindow();
            KillsText.SetUp(128, 616, @"HUD\KillsText");
            Background.AddChild(KillsText);

            TeamsText = new UIPictureWindow();
            TeamsText.SetUp(128, 72, @"HUD\TeamScoresOrange", @"HUD\TeamScoresGreen");
            TeamsText.ShowSecondImage = false;

            // Slot 0's team chooses the colours here: any team other than 0 selects the green
            // images.
            if (UISystem.PlayersInGameInfo[0].Team != 0)
            {
                TeamsText.ShowSecondImage = true;
                ScoreText.ShowSecondImage = true;
            }

            Background.AddChild(TeamsText);

            // The team score panel is hidden outside team play; UpdateTeamPlay can show or hide it
            // later.
            if (!UISystem.IsTeamPlay)
            {
                TeamsText.SetVisible(false);
            }

            FadingIn = true;

            PumpkinGlow = new UIPictureWindow();
            PumpkinGlow.SetUp(771, 579, @"HUD\BatteryGlow");
            // Stays hidden until SetBatteryPower receives an amount above 1.
            PumpkinGlow.SetVisible(false);
            Background.AddChild(PumpkinGlow);

            PumpkinMeter = new UIPictureWindow();
            PumpkinMeter.SetUp(823, 608, PumpkinOrange);
            Background.AddChild(PumpkinMeter);

            ReverseSort = false;
            SetHeightBonus(0);
            SetSpeedBonus(0);
            // Starting the background at alpha 0 while FadingIn is set makes the HUD fade up from
            // invisible.
            Background.SetWindowAlpha(0);

            ScoreCard = new UIScoreCard(Callback, UISystem.ActiveController, true, false, false);
            // Built here but kept hidden; Update shows it when Back is pressed.
            ScoreCard.SetVisible(false);
        }

        /// <summary>
        /// Advances the fades, notification timers and battery glow, recomputes the rank and checks
        /// for Back. While the score card is visible it returns the card's result; otherwise it
        /// returns true.
        /// </summary>
        public override bool Update(float TimePassed)
        {
            // While the card is up, none of the HUD's own updating runs, so fades, timers, glow
            // and rank all stay frozen.
            if (ScoreCard.Visible)
            {
                return ScoreCard.Update(TimePassed);
            }

            if (FadingIn)
            {
                // FadeTimer doubles as the alpha; it rises by TimePassed times FADE_SPEED and is
                // clamped at 1.
                FadeTimer += TimePassed * UISystem.FADE_SPEED;
                if (FadeTimer >= 1.0f)
                {
                    FadeTimer = 1.0f;
                    FadingIn = false;
                }
                Background.SetWindowAlpha(FadeTimer);
            }
            if (FadingOut)
            {
                FadeTimer -= TimePassed * UISystem.FADE_SPEED;
                if (FadeTimer <= 0)
                {
                    FadeTimer = 0;
                    FadingOut = false;
                    // When the fade-out reaches zero, the window at index 0 of UISystem.Windows is
                    // removed. The HUD must sit at that index for its own window to be the one
                    // removed.
                    UISystem.Windows.RemoveAt(0);
                }
                Background.SetWindowAlpha(FadeTimer);
            }
            if (NotificationWaitTimer > 0.0f)
            {
                NotificationWaitTimer -= TimePassed;
            }
            else
            {
            }
            if (NotificationTooHighWaitTimer > 0.0f)
            {
                NotificationTooHighWaitTimer -= TimePassed;
            }
            else
            {
            }
            if (NotificationRangeWaitTimer > 0.0f)
            {
                NotificationRangeWaitTimer -= TimePassed;
            }
            else
            {
            }
            if (BatteryGlowing)
            {
                // The timer rises at twice TimePassed and wraps at 2, giving one full pulse per
                // unit of TimePassed. At 0.5 the alpha is 0.5; at 1.5 it is 2 - 1.5 = 0.5 on the
                // way back down.
                BatteryGlowTimer += TimePassed * 2;
                if (BatteryGlowTimer > 2)
                    BatteryGlowTimer -= 2;
                if (BatteryGlowTimer < 1)
                {
                    PumpkinGlow.SetWindowAlpha(BatteryGlowTimer);
                }
                else
                {
                    PumpkinGlow.SetWindowAlpha(2 - BatteryGlowTimer);
                }
            }

            //rank
            for (int i = 0; i < 16; i++)
            {
                // Every field the ranking reads is overwritten here each frame, so it does not
                // matter that the previous Sort left the entries in a different order from the
                // slots.
                SortablePlayerScores[i].Score = UISystem.PlayersInGameInfo[i].Score;
                SortablePlayerScores[i].IsLocalPlayer = UISystem.PlayersInGameInfo[i].IsLocalPlayer;
                SortablePlayerScores[i].IsPlaying = UISystem.PlayersInGameInfo[i].IsPlaying;
                SortablePlayerScores[i].IsActive = UISystem.PlayersInGameInfo[i].IsActive;
            }
            // The loop below moves the rank up only when a score drops, so it relies on Sort
            // ordering the entries from highest to lowest score.
            SortablePlayerScores.Sort();
            RankToDisplay = 1;
            // Players with equal scores share a rank. Skipped slots still sit in the sorted list,
            // so each score is compared with the last one counted. Counting stops at the first
            // local player.
            bool FirstPlayer = true;
            int ExactLastScore = 0;
            // Example: active players scoring 50, 50 and then 30 (the local player) give ranks 1,
            // 1 and 2, so 2 is shown. Entries that are not playing or not active are skipped.
            for (int i = 0; i < 16; i++)
            {
                if (SortablePlayerScores[i].IsPlaying)
                {
                    if (!SortablePlayerScores[i].IsActive)
                        continue;
                    if (!FirstPlayer)
                        if (SortablePlayerScores[i].Score < ExactLastScore)
                            RankToDisplay++;
                    FirstPlayer = false;
                    ExactLastScore = SortablePlayerScores[i].Score;
                    if (SortablePlayerScores[i].IsLocalPlayer)
                        break;
                }
            }
            // The rank stays between 1 and 16, because it starts at 1 and rises at most 15 times
            // over 16 entries. This keeps it inside the loaded range of NumbersRank.
            if (LastRankToDisplay != RankToDisplay)
            {
                LastRankToDisplay = RankToDisplay;
                RankText.SetPicture(NumbersRank[RankToDisplay]);
            }

            // Back opens the score card only when no UIPauseMenu is in the window list; a click
            // sound is played.
            if (UISystem.InputSystem.BackPressed(UISystem.ActiveController) && !IsPauseMenuOpen())
            {
                ScoreCard.SetVisible(true);
                ScoreCard.UpdatePlayers(false);
                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
            }

            RankToDisplay = 1;

            base.Update(TimePassed);
            return true;
        }

        /// <summary>
        /// Draws the background tree first, then the score, kills, timer and team scores as digit
        /// textures, all in one sprite batch. The score card, when visible, is drawn after that
        /// batch has ended.
        /// </summary>
        public override void Draw(float TimePassed)
        {
            UISystem.DrawBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);

            Background.Draw(UISystem.DrawBatch);

            // A minus sign has no texture: '-' is 45, and 45 - 48 = -3 would be used as an index,
            // so negative values are not drawn.
            if (Score >= 0)
            {
                StringToPassDraw.Remove(0, StringToPassDraw.Length);
                StringToPassDraw.Append(Score);
                for (int i = 0; i < StringToPassDraw.Length; i++)
                {
                    // Subtracting 48, the character code of '0', turns a digit character into its
                    // texture index; for example '7' (55) gives 7.
                    Numbers[i] = StringToPassDraw[i];
                }
                NumberVector.Y = 575;
                NumberVector.X = 240;
                for (int i = 0; i < StringToPassDraw.Length; i++)
                {
                    // In team play a slot 0 on team 1 gets green digits; every other case gets
                    // orange.
                    if (UISystem.IsTeamPlay && UISystem.PlayersInGameInfo[0].Team == 1)
                    {
                        UISystem.DrawBatch.Draw(NumbersGreen[Numbers[i] - 48], NumberVector, Color.White);
                    }
                    else
                    {
                        UISystem.DrawBatch.Draw(NumbersOrange[Numbers[i] - 48], NumberVector, Color.White);
                    }
                    // Each step moves right by the digit's width minus 5, so neighbouring digits
                    // overlap slightly. The widths come from the white set for every colour.
                    NumberVector.X += NumbersWhite[Numbers[i] - 48].Width - 5;
                }
            }
            if (Kills >= 0)
            {
                StringToPassDraw.Remove(0, StringToPassDraw.Length);
                StringToPassDraw.Append(Kills);
                for (int i = 0; i < StringToPassDraw.Length; i++)
                {
                    Numbers[i] = StringToPassDraw[i];
                }
                NumberVector.Y = 618;
                NumberVector.X = 230;
                for (int i = 0; i < StringToPassDraw.Length; i++)
                {
                    UISystem.DrawBatch.Draw(NumbersWhite[Numbers[i] - 48], NumberVector, Color.White);
                    NumberVector.X += NumbersWhite[Numbers[i] - 48].Width - 5;
                }
            }
            // Draws TimeToDisplay as built by SetTime; any character other than a digit or ':' is
            // skipped without moving X, and glyphs step by width minus 15.
            StringToPassDraw.Remove(0, StringToPassDraw.Length);
            StringToPassDraw.Append(TimeToDisplay);
            NumberVector.Y = 72;
            NumberVector.X = 575;
            int Which = 0;
            for (int i = 0; i < StringToPassDraw.Length; i++)
            {
                switch (StringToPassDraw[i])
                {
                    case '0': Which = 0; break;
                    case '1': Which = 1; break;
                    case '2': Which = 2; break;
                    case '3': Which = 3; break;
                    case '4': Which = 4; break;
                    case '5': Which = 5; break;
                    case '6': Which = 6; break;
                    case '7': Which = 7; break;
                    case '8': Which = 8; break;
                    case '9': Which = 9; break;
                    case ':': Which = 10; break;
                    default: continue;
                }
                UISystem.DrawBatch.Draw(NumbersTime[Which], NumberVector, Color.White);
                NumberVector.X += NumbersTime[Which].Width - 15;
            }

            if (UISystem.IsTeamPlay)
            {
                // Both team totals share row y = 111, with orange starting at x = 128 and green at
                // x = 253.
                NumberVector.Y = 111;
                if (OrangeScore >= 0)
                {
                    StringToPassDraw.Remove(0, StringToPassDraw.Length);
                    StringToPassDraw.Append(OrangeScore);
                    for (int i = 0; i < StringToPassDraw.Length; i++)
                    {
                        Numbers[i] = StringToPassDraw[i];
                    }
                    NumberVector.X = 128;
                    for (int i = 0; i < StringToPassDraw.Length; i++)
                    {
                        UISystem.DrawBatch.Draw(NumbersOrange[Numbers[i] - 48], NumberVector, Color.White);
                        NumberVector.X += NumbersOrange[Numbers[i] - 48].Width - 5;
                    }
                }
                if (GreenScore >= 0)
                {
                    StringToPassDraw.Remove(0, StringToPassDraw.Length);
                    StringToPassDraw.Append(GreenScore);
                    for (int i = 0; i < StringToPassDraw.Length; i++)
                    {
                        Numbers[i] = StringToPassDraw[i];
                    }
                    NumberVector.X = 253;
                    for (int i = 0; i < StringToPassDraw.Length; i++)
                    {
                        UISystem.DrawBatch.Draw(NumbersGreen[Numbers[i] - 48], NumberVector, Color.White);
                        NumberVector.X += NumbersGreen[Numbers[i] - 48].Width - 5;
                    }
                }
            }

            UISystem.DrawBatch.End();

            if (ScoreCard.Visible)
            {
                ScoreCard.Draw(TimePassed);
            }
        }

        /// <summary>
        /// Amount is the number of green blips counted from the left, and the rest show red; any
        /// value outside 0 to 3 leaves the blips unchanged.
        /// </summary>
        internal void SetHealth(int Amount)
        {
            switch (Amount)
            {
                case 0: HealthBlips[0].ShowSecondImage = true;
                    HealthBlips[1].ShowSecondImage = true;
                    HealthBlips[2].ShowSecondImage = true;
                    break;
                case 1: HealthBlips[0].ShowSecondImage = false;
                    HealthBlips[1].ShowSecondImage = true;
                    HealthBlips[2].ShowSecondImage = true;
                    break;
                case 2: HealthBlips[0].ShowSecondImage = false;
                    HealthBlips[1].ShowSecondImage = false;
                    HealthBlips[2].ShowSecondImage = true;
                    break;
                case 3: HealthBlips[0].ShowSecondImage = false;
                    HealthBlips[1].ShowSecondImage = false;
                    HealthBlips[2].ShowSecondImage = false;
                    break;
            }
        }

        internal void SetLaps(int CurrentLap, int MaxLaps)
        {
        }

        internal void SetOldSpiceCount(int HowMany)
        {
        }

        internal void SetBombCount(int HowMany)
        {
        }

        internal void SetSpeedBonus(float HowMany)
        {
        }

        internal void SetHeightBonus(float HowMany)
        {
        }

        /// <summary>
        /// Builds minutes:seconds:sub-seconds with seconds padded to two digits; for example 2, 5,
        /// 7 gives "2:05:7". Minutes and sub-seconds use as many digits as they need.
        /// </summary>
        internal void SetTime(int Minutes, int Seconds, int SubSeconds)
        {
            StringToPassTimer.Remove(0, StringToPassTimer.Length);
            StringToPassTimer.Append(Minutes.ToString("0"));
            StringToPassTimer.Append(":");
            StringToPassTimer.Append(Seconds.ToString("00"));
            StringToPassTimer.Append(":");
            StringToPassTimer.Append(SubSeconds.ToString("0"));
            TimeToDisplay = StringToPassTimer.ToString();
        }

        internal void SetAirSpeedMeter(int Amount, float Size)
        {
            if (Size < 0) Size = 0;
            if (Size > 1) Size = 1;
        }

        internal void SetAltitudeMeter(int Amount, float Size)
        {
            if (Size < 0) Size = 0;
            if (Size > 1) Size = 1;
        }

        internal void SetThrottleMeter(float Size)
        {
            if (Size < 0) Size = 0;
            if (Size > 1) Size = 1;
        }

        internal void SetFlaps(float Amount)
        {
        }

        /// <summary>
        /// Only slot 0 affects the HUD: team 1 selects the green images and any other team the
        /// orange ones.
        /// </summary>
        internal void SetPlayerTeam(int Player, int Which)
        {
            if (Player == 0)
            {
                ScoreText.ShowSecondImage = false;
                TeamsText.ShowSecondImage = false;

                if (Which == 1)
                {
                    TeamsText.ShowSecondImage = true;
                    ScoreText.ShowSecondImage = true;
                }
            }
        }

        /// <summary>
        /// Storing the score in the shared table feeds the next Update's ranking; slot 0 also sets
        /// the score that Draw shows.
        /// </summary>
        internal void SetPlayerScore(int Player, int Amount)
        {
            UISystem.PlayersInGameInfo[Player].Score = Amount;
            if (Player == 0)
            {
                Score = Amount;
            }
        }

        internal void SetPlayerKills(int Player, int Amount)
        {
            UISystem.PlayersInGameInfo[Player].Kills = Amount;
            if (Player == 0)
            {
                Kills = Amount;
            }
        }
        /// <summary>
        /// Team 0 goes to the orange total and any other value to the green total.
        /// </summary>
        internal void SetTeamScore(int Which, int Amount)
        {
            if (Which == 0)
                OrangeScore = Amount;
            else
                GreenScore = Amount;
        }

        internal void SetScore(int NewScore)
        {
            SetPlayerScore(0, NewScore);
        }

        /// <summary>
        /// Clearing IsPlaying drops the slot from ranking; the slot's other fields are kept.
        /// </summary>
        internal void RemovePlayer(int Player)
        {
            UISystem.PlayersInGameInfo[Player].IsPlaying = false;
        }

        /// <summary>
        /// Marks the slot as playing and stores the name, falling back to the NoIcon texture when
        /// no icon is given. IsActive is not set here, so the ranking still skips the slot until
        /// SetPlayActive(Player, true) is called.
        /// </summary>
        internal void AddPlayer(int Player, string Gamertag, Texture2D GamerIcon, int AwardNumber, bool LocalPlayer)
        {
            UISystem.PlayersInGameInfo[Player].IsPlaying = true;
            UISystem.PlayersInGameInfo[Player].IsLocalPlayer = LocalPlayer;
            UISystem.PlayersInGameInfo[Player].PlayerNumber = Player;
            UISystem.PlayersInGameInfo[Player].Name = Gamertag;
            if (GamerIcon == null)
                UISystem.PlayersInGameInfo[Player].GamerIcon = UISystem.Content.Load<Texture2D>(@"HUD\NoIcon");
            else
                UISystem.PlayersInGameInfo[Player].GamerIcon = GamerIcon;
        }

        internal void UpdatePlayersAwardIcon(int PlayerNumber, int AwardNumber)
        {
        }

        /// <summary>
        /// Sets both flags together, so passing false also removes the slot from ranking.
        /// </summary>
        internal void SetPlayActive(int Player, bool Active)
        {
            UISystem.PlayersInGameInfo[Player].IsPlaying = Active;
            UISystem.PlayersInGameInfo[Player].IsActive = Active;
        }

        internal void ShowLapCounter(bool Show)
        {
        }

        internal void SetCounter(int Which)
        {
        }

        internal void ShowBalloonNotification(int ScoreAmount)
        {
        }

        internal void ShowTargetNotification(int ScoreAmount)
        {
        }

        internal void ShowTooHighNotification()
        {
        }

        internal void ShowOutOfRangeWarningNotification()
        {
        }

        internal void ShowLostControlNotification()
        {
        }

        internal void UpdateTeamPlay()
        {
            if (UISystem.IsTeamPlay)
            {
                TeamsText.SetVisible(true);
            }
            else
            {
                TeamsText.SetVisible(false);
            }
        }

        /// <summary>
        /// Checks slots 0 to 7 only, returning true at the first local player that is active.
        /// </summary>
        private bool IsLocalPlayerActive()
        {
            for (int i = 0; i < 8; i++)
            {
                if (UISystem.PlayersInGameInfo[i].IsLocalPlayer && UISystem.PlayersInGameInfo[i].IsActive)
                {
                    return true;
                }
            }
            return false;
        }

        internal void SetToNight(bool IsNight)
        {
            if (IsNight)
                PumpkinGlow.SetPicture(@"HUD\BatteryGlow");
            else
                PumpkinGlow.SetPicture(@"HUD\BatteryGlowDay");
        }

        /// <summary>
        /// An amount above 1 means overcharged: the meter shows the flash picture and the glow
        /// pulses. The pulse restarts from 0 only when the state first switches on. Otherwise the
        /// picture follows thresholds: above 0.65 orange, above 0.4 yellow, above 0.25 red,
        /// anything else dark red. For example, 0.5 gives yellow and exactly 0.4 gives red.
        /// </summary>
        internal void SetBatteryPower(float Amount)
        {
            if (Amount < 0) Amount = 0;
            if (Amount > 1) 
            {
                if (!BatteryGlowing)
                {
                    BatteryGlowing = true;
                    BatteryGlowTimer = 0;
                }
                Amount = 1; 
            }
            else
            {
                BatteryGlowing = false;
            }

            PumpkinGlow.SetVisible(BatteryGlowing);

            PumpkinMeter.SetPicture(PumpkinOrange);

            if (BatteryGlowing)
                PumpkinMeter.SetPicture(PumpkinFlash);
            else if (Amount > 0.65f)
            {
                PumpkinMeter.SetPicture(PumpkinOrange);
            }
            else if (Amount > 0.4f)
            {
                PumpkinMeter.SetPicture(PumpkinYellow);
            }
            else if (Amount > 0.25f)
            {
                PumpkinMeter.SetPicture(PumpkinRed);
            }
            else
            {
                PumpkinMeter.SetPicture(PumpkinDarkRed);
            }
        }

        public bool IsScoreCardOpen()
        {
            return ScoreCard.Visible;
        }

        /// <summary>
        /// Searches every open window for a UIPauseMenu.
        /// </summary>
        private bool IsPauseMenuOpen()
        {
            for (int i = 0; i < UISystem.Windows.Count; i++)
            {
                if (UISystem.Windows[i] is UIPauseMenu)
                    return true;
            }
            return false;
        }
    }
}
