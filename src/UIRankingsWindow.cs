/*
 * Shows one 12-row page of leaderboard entries from UISystem.RankingData for the chosen mode. It
 * opens on the page holding the gamertag signed in on the given controller, with that row drawn in
 * yellow. The constructor builds every row label as a child of the background picture and fills
 * the first page. DisplayPageWithPlayer also counts the pages, while DisplayCurrentPage redraws
 * whatever page CurrentPage names. Update handles the fade in and out, closes the window on A, B,
 * Start or Back, and pages with the D-pad or left stick, rate-limited by SelectionTimer. A sign-in
 * change removes the window at once.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;

namespace UILibrary
{
    public class UIRankingsWindow : UIWindow
    {
        #region Variables
        //---------------------------------------------------------------------------
        //                                                                   VARIABLES
        //---------------------------------------------------------------------------
        internal enum RankModes
        {
            /// <summary>
            /// Each mode is cast to int to pick its entry in UISystem.RankingData.
            /// </summary>
            WarehouseLit,
            WarehouseDark,
            OutdoorsDaytime,
            OutdoorsNighttime,
            MAX,
        }

        private UIPictureWindow Background = null;

        private PlayerIndex Controller = PlayerIndex.One;

        private UITextLabel PageNumber = null;

        private RankModes RankMode = RankModes.WarehouseLit;

        /// <summary>
        /// Counts 12-entry pages. It is computed in DisplayPageWithPlayer and not updated by
        /// DisplayCurrentPage.
        /// </summary>
        private int TotalPages = 0;
        /// <summary>
        /// Numbered from 1.
        /// </summary>
        private int CurrentPage = 0;

        /// <summary>
        /// Counted in Update calls, not time: after a page change, 15 calls must pass before the
        /// next one.
        /// </summary>
        private int SelectionTimer = 0;

        /// <summary>
        /// One label per visible row. The 12 here must match the page size used in the page
        /// arithmetic below.
        /// </summary>
        private UITextLabel[] RankNumber = new UITextLabel[12];
        private UITextLabel[] RankName = new UITextLabel[12];
        private UITextLabel[] RankScore = new UITextLabel[12];
        /// <summary>
        /// The base color of each row, restored on every redraw so that a row that was yellow loses
        /// its highlight.
        /// </summary>
        private Color[] LineColors = new Color[12];
        #endregion
        #region Constructor
        //---------------------------------------------------------------------------
        //                                                                 CONSTRUCTOR
        //---------------------------------------------------------------------------
        internal UIRankingsWindow(UIMessageHandler Handler, PlayerIndex ControllerIndex, RankModes Mode)
        {
            Controller = ControllerIndex;
            RankMode = Mode;
            Callback = Handler;
            Background = new UIPictureWindow();
            Background.SetUp(220, 72, "Rankings\\Rankings");
            Background.SetWindowAlpha(0.0f);

            PageNumber = new UITextLabel();
            // TotalPages is still 0 here; this text is replaced when DisplayPageWithPlayer runs at
            // the end of the constructor.
            PageNumber.SetUp(180, 513, "Page 1 of " + TotalPages, Fonts.Halloween22, Color.White);
            PageNumber.Centered = UITextLabel.Center.LeftRight;
            Background.AddChild(PageNumber);

            Color c = Color.White;
            
            // Rows sit 28 pixels apart starting at y 134, so row 11 is at 442. Odd rows are gray,
            // giving the table stripes.
            for (int i = 0; i < 12;i++)
            {
                c = Color.White;
                if (i % 2 == 1) c = Color.Gray;

                LineColors[i] = c;

                RankNumber[i] = new UITextLabel();
                RankNumber[i].SetUp(72, 134 + i * 28, "#", Fonts.Halloween22, c);
                Background.AddChild(RankNumber[i]);

                RankName[i] = new UITextLabel();
                RankName[i].SetUp(184, 134 + i * 28, "Name", Fonts.Halloween22, c);
                Background.AddChild(RankName[i]);

                RankScore[i] = new UITextLabel();
                RankScore[i].SetUp(546, 134 + i * 28, "Score", Fonts.Halloween22, c);
                Background.AddChild(RankScore[i]);
            }

            DimBefore = true;
            FadingIn = true;

            // DisplayPageWithPlayer needs the labels and LineColors built above, and it overwrites
            // this page number.
            CurrentPage = 1;
            DisplayPageWithPlayer();

            Background.SetWindowAlpha(0.0f);

            UISystem.InputSystem.ResetControllers();
        }
        #endregion

        public void UpdateMode()
        {
        }

        private void DisplayPageWithPlayer()
        {
            // Ceiling division: 25 entries give 2 full pages plus 1 for the remainder, so 3 pages,
            // while no entries give 0 pages.
            TotalPages = UISystem.RankingData[(int)RankMode].Data.Count/12;
            if (UISystem.RankingData[(int)RankMode].Data.Count % 12 != 0) TotalPages++;

            int Index = 0;
            // Falls back to the first page when nobody is signed in on this controller, when the
            // gamertag lookup returns a negative index, or when it throws.
            if (Gamer.SignedInGamers[Controller] == null)
            {
                Index = 0;
            }
            else
            {
                try
                {
                    Index = UISystem.RankingData[(int)RankMode].GetGamertagsIndex(Gamer.SignedInGamers[Controller].Gamertag);
                    if (Index < 0) Index = 0;
                }
                catch
                {
                    Index = 0;
                }
            }

            // Rounds down to the first entry of that page: index 30 gives 24.
            int s = (Index / 12) * 12;

            Color c = Color.White;
            string SignedInGamertag = "";
            try
            {
                if (Gamer.SignedInGamers[Controller] != null) SignedInGamertag = Gamer.SignedInGamers[Controller].Gamertag;
            }
            catch { }
            // Rows past the end of the data are blanked; only their text is cleared, and their
            // color is left as it was.
            for (int i = 0; i < 12; i++)
            {
                c = LineColors[i];

                if (s + i < UISystem.RankingData[(int)RankMode].Data.Count)
                {
                    if (SignedInGamertag == UISystem.RankingData[(int)RankMode].Data[s + i].GamerTag)
                        c = Color.Yellow;

                    RankNumber[i].SetText(UISystem.RankingData[(int)RankMode].Data[s + i].Rank.ToString());
                    RankName[i].SetText(UISystem.RankingData[(int)RankMode].Data[s + i].GamerTag);
                    // Only WarehouseLit scores keep decimals, so 7 shows as 7.0 and 7.25 as 7.25;
                    // the other modes round to a whole number.
                    if (RankMode == RankModes.WarehouseLit) 
                        RankScore[i].SetText(UISystem.RankingData[(int)RankMode].Data[s + i].Score.ToString("###0.0#"));
                    else
                        RankScore[i].SetText(UISystem.RankingData[(int)RankMode].Data[s + i].Score.ToString("###0"));
                    RankNumber[i].NormalColor = c;
                    RankName[i].NormalColor = c;
                    RankScore[i].NormalColor = c;
                }
                else
                {
                    RankNumber[i].SetText("");
                    RankName[i].SetText("");
                    RankScore[i].SetText("");
                }
            }

            // An s of 24 gives page 3.
            CurrentPage = (s/12) + 1;
            PageNumber.SetText("Page " + CurrentPage + " of " + TotalPages);
        }

        private void DisplayCurrentPage()
        {
            // The inverse of the page formula: page 3 starts at entry 24. The caller must already
            // have changed CurrentPage.
            int s = (CurrentPage*12) - 12;

            Color c = Color.White;
            string SignedInGamertag = "";
            try
            {
                if (Gamer.SignedInGamers[Controller] != null) SignedInGamertag = Gamer.SignedInGamers[Controller].Gamertag;
            }
            catch { }

            for (int i = 0; i < 12; i++)
            {
                c = LineColors[i];

                if (s + i < UISystem.RankingData[(int)RankMode].Data.Count)
                {
                    if (SignedInGamertag == UISystem.RankingData[(int)RankMode].Data[s + i].GamerTag)
                        c = Color.Yellow;

                    RankNumber[i].SetText(UISystem.RankingData[(int)RankMode].Data[s + i].Rank.ToString());
                    RankName[i].SetText(UISystem.RankingData[(int)RankMode].Data[s + i].GamerTag);
                    if (RankMode == RankModes.WarehouseLit)
                        RankScore[i].SetText(UISystem.RankingData[(int)RankMode].Data[s + i].Score.ToString("###0.0#"));
                    else
                        RankScore[i].SetText(UISystem.RankingData[(int)RankMode].Data[s+i].Score.ToString("###0"));
                    RankNumber[i].NormalColor = c;
                    RankName[i].NormalColor = c;
                    RankScore[i].NormalColor = c;
                }
                else
                {                   
                    RankNumber[i].SetText("");
                    RankName[i].SetText("");
                    RankScore[i].SetText("");
                }
            }

            // Recomputing CurrentPage from s leaves it unchanged. The label uses the TotalPages
            // last counted by DisplayPageWithPlayer.
            CurrentPage = (s / 12) + 1;
            PageNumber.SetText("Page " + CurrentPage + " of " + TotalPages);
            
        }

        public override bool Update(float TimePassed)
        {
            // A sign-in change removes the window at index 0 at once, with no fade. This is the
            // only path that returns false.
            if (UISystem.SignInChanged)
            {
                UISystem.SignInChanged = false;
                UISystem.Windows.RemoveAt(0);
                return false;
            }

            // Background's alpha follows FadeTimer from 0 up to 1.
            if (FadingIn)
            {
                FadeTimer += TimePassed * UISystem.FADE_SPEED;
                if (FadeTimer >= 1.0f)
                {
                    FadeTimer = 1.0f;
                    FadingIn = false;
                }
                Background.SetWindowAlpha(FadeTimer);
            }
            // While fading out the method returns early, so no input or paging runs. At zero, the
            // window at index 0 is removed.
            if (FadingOut)
            {
                FadeTimer -= TimePassed * UISystem.FADE_SPEED;
                if (FadeTimer <= 0.0f)
                {
                    FadeTimer = 0.0f;
                    FadingOut = false;

                    UISystem.Windows.RemoveAt(0);
                }
                Background.SetWindowAlpha(FadeTimer);
                return true;
            }

            // Any of these four buttons starts closing the window.
            if (UISystem.InputSystem.APressed(Controller) ||
                UISystem.InputSystem.BPressed(Controller) ||
                UISystem.InputSystem.StartPressed(Controller) ||
                UISystem.InputSystem.BackPressed(Controller))
            {
                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
                FadeTimer = 1.0f;
                FadingOut = true;
            }

            // A also redraws the page that holds the player's entry while the window fades, and
            // plays the click a second time on the same call.
            if (UISystem.InputSystem.APressed(Controller))
            {
                DisplayPageWithPlayer();
                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
            }

            // Decremented once per call and held at zero.
            SelectionTimer--;
            if (SelectionTimer < 0) SelectionTimer = 0;

            if (SelectionTimer == 0)
            {
                // The paging checks are not exclusive: SelectionTimer is tested only once, so down
                // and right together can move two pages in one call. Any negative stick Y counts
                // as down.
                if (UISystem.InputSystem.IsDPadDownPressed(Controller) || UISystem.InputSystem.GetLeftStickYPosition(Controller) < 0.0f)
                {
                    if (CurrentPage < TotalPages)
                    {
                        CurrentPage += 1;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                        SelectionTimer = 15;

                        DisplayCurrentPage();
                    }
                }
                // Up and left both go back one page, and neither goes below page 1.
                if (UISystem.InputSystem.IsDPadUpPressed(Controller) || UISystem.InputSystem.GetLeftStickYPosition(Controller) > 0.0f)
                {
                    if (CurrentPage > 1)
                    {
                        CurrentPage -= 1;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                        SelectionTimer = 15;

                        DisplayCurrentPage();
                    }
                }

                if (UISystem.InputSystem.IsDPadLeftPressed(Controller) || UISystem.InputSystem.GetLeftStickXPosition(Controller) < 0.0f)
                {
                    if (CurrentPage > 1)
                    {
                        CurrentPage -= 1;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                        SelectionTimer = 15;

                        DisplayCurrentPage();
                    }
                }
                // Right, like down, stops at TotalPages; with no data, TotalPages is 0 and paging
                // forward never happens.
                if (UISystem.InputSystem.IsDPadRightPressed(Controller) || UISystem.InputSystem.GetLeftStickXPosition(Controller) > 0.0f)
                {
                    if (CurrentPage < TotalPages)
                    {
                        CurrentPage += 1;
                        UISystem.SoundSystem.PlaySound((int)Sounds.Blip);
                        SelectionTimer = 15;

                        DisplayCurrentPage();
                    }
                }
            }

            return true;
        }

        public override void Draw(float TimePassed)
        {
            // Only Background is drawn here; the page and row labels reach the screen as its
            // children.
            UISystem.DrawBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);

            Background.Draw(UISystem.DrawBatch);
           
            UISystem.DrawBatch.End();
        }
    }
}
