/*
 * Builds one row of the race-end results: a rank picture with the player's score and name as two
 * text labels added as its children. The constructor only creates the three windows and hands them
 * to Reset, which picks the rank picture and fills the labels from UISystem.PlayersInGameInfo.
 * Reset can be called again to refill the same row. Update does nothing. Draw wraps the Background
 * draw in its own sprite batch Begin/End pair.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace UILibrary
{
    internal class UIRaceEndPlayer : UIWindow
    {
        internal UIPictureWindow Background = null;
        UITextLabel Score = null;
        UITextLabel Name = null;

        StringBuilder StringToPass = new StringBuilder(25);
        /// <summary>
        /// Text color for players that are not local; local players get white.
        /// </summary>
        Color PlayerColor = new Color(219, 206, 154);

        public UIRaceEndPlayer(int x, int y, int Rank, int PlayerNumber)
        {
            Background = new UIPictureWindow();

            Score = new UITextLabel();
            Background.AddChild(Score);

            Name = new UITextLabel();
            Background.AddChild(Name);

            // All content comes from Reset, so PlayerNumber must be a valid index into
            // UISystem.PlayersInGameInfo here as well as in later calls.
            Reset(x, y, Rank, PlayerNumber);
        }

        public void Reset(int x, int y, int Rank, int PlayerNumber)
        {
            // Always starts from the rank-1 picture, and the switch then swaps it for ranks 2 to
            // 16; any other Rank, 1 included, keeps R1.
            Background.SetUp(x, y, "HUD\\RankNumbers\\R1");

            switch (Rank)
            {
            case 2:
                Background.SetPicture("HUD\\RankNumbers\\R2");
                break;

            case 3:
                Background.SetPicture("HUD\\RankNumbers\\R3");
                break;

            case 4:
                Background.SetPicture("HUD\\RankNumbers\\R4");
                break;

            case 5:
                Background.SetPicture("HUD\\RankNumbers\\R5");
                break;

            case 6:
                Background.SetPicture("HUD\\RankNumbers\\R6");
                break;

            case 7:
                Background.SetPicture("HUD\\RankNumbers\\R7");
                break;

            case 8:
                Background.SetPicture("HUD\\RankNumbers\\R8");
                break;

            case 9:
                Background.SetPicture("HUD\\RankNumbers\\R9");
                break;

            case 10:
                Background.SetPicture("HUD\\RankNumbers\\R10");
                break;

            case 11:
                Background.SetPicture("HUD\\RankNumbers\\R11");
                break;

            case 12:
                Background.SetPicture("HUD\\RankNumbers\\R12");
                break;

            case 13:
                Background.SetPicture("HUD\\RankNumbers\\R13");
                break;

            case 14:
                Background.SetPicture("HUD\\RankNumbers\\R14");
                break;

            case 15:
                Background.SetPicture("HUD\\RankNumbers\\R15");
                break;

            case 16:
                Background.SetPicture("HUD\\RankNumbers\\R16");
                break;
            }


            int slideIn = 70;
            int offSet = 0;
                
            Color HudTextColor = Color.White;
            if (UISystem.PlayersInGameInfo[PlayerNumber].IsLocalPlayer == false)
            {
                HudTextColor = PlayerColor;
            }

            // The format "###0" keeps at least one digit, so a score of 0 shows as "0" and 1234 as
            // "1234"; Name is then placed 90 to the right, at x 160.
            Score.SetUp(slideIn, offSet - 3,
                UISystem.PlayersInGameInfo[PlayerNumber].Score.ToString("###0"), Fonts.Halloween22, HudTextColor);
            slideIn += 90;

            // Names under 320 pixels wide in Halloween22 use that font at y -3; longer names use
            // Halloween18 at y +4, 7 pixels lower.
            if (UISystem.GetTextLength(Fonts.Halloween22, UISystem.PlayersInGameInfo[PlayerNumber].Name) < 320)
               Name.SetUp(slideIn, offSet - 3,      UISystem.PlayersInGameInfo[PlayerNumber].Name,      Fonts.Halloween22, HudTextColor);
            else
               Name.SetUp(slideIn, offSet + 4,      UISystem.PlayersInGameInfo[PlayerNumber].Name,      Fonts.Halloween18, HudTextColor);
        }

        /// <summary>
        /// Nothing animates in this row; every frame returns false.
        /// </summary>
        public override bool Update(float TimePassed)
        {
            return false;
        }

        public override void Draw(float TimePassed)
        {
            if (Visible == false)
                return;

            // The row opens and closes its own batch, so Draw must not be called while
            // UISystem.DrawBatch has already begun.
            UISystem.DrawBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            Background.Draw(UISystem.DrawBatch);
         
            UISystem.DrawBatch.End();     
       }
    }
}
