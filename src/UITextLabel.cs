/*
 * Draws text, or a prepared Texture2D in its place, at a point that can be centered on the anchor
 * horizontally, vertically or both, and shifted left by its own width for right justification.
 * SetUp and SetText store the text and then call Compute, which sets SizeBox from the texture's
 * size or from the font's measured string. Both Draw overloads repeat the same placement; the
 * second adds the parent's offset first.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace UILibrary
{
    public sealed class UITextLabel : UIWindow
    {

          /// <summary>
          /// Only Right changes placement; None and Left both draw starting at X.
          /// </summary>
          public enum Justify
          {
               None,
               Left,
               Right
          };

          /// <summary>
          /// All applies both the LeftRight and the UpDown shift.
          /// </summary>
          public enum Center
          {
               None,
               UpDown,
               LeftRight,
               All
          };


        internal Fonts TextFont;
        public string Text = "";
        public Color NormalColor;
        public Justify Justification = Justify.None;
        public Center Centered = Center.None;
        /// <summary>
        /// When set, Draw and Compute use this texture and ignore Text and TextFont.
        /// </summary>
        public Texture2D Buffer;
        Vector2 TempV2;
        Vector4 Color1 = Vector4.Zero;

          public UITextLabel()
          {
          }

          public void SetUp(int Left, int Top, string Caption, Fonts CaptionFont, Color DisplayColor)
          {
               X = Left;
               Y = Top;
               Text = Caption;
               TextFont = CaptionFont;
               NormalColor = DisplayColor;
               // Color1 keeps the color as given, before any later SetWindowAlpha changes
               // NormalColor's alpha.
               Color1 = NormalColor.ToVector4();
               RenderTextItem();
               // Compute must run after Text and TextFont are assigned, because it measures the
               // text with them.
               Compute();
          }

          public override void SetWindowAlpha(float Amount)
          {
               // Alpha becomes 255 times Amount, truncated, so 0.5 gives 127. Only the alpha byte
               // changes, so the tint itself is kept.
               NormalColor.A = (byte)(255 * Amount);
               base.SetWindowAlpha(Amount);
          }
     public void SetText(string NewCaption)
     {
          Text = NewCaption;
          RenderTextItem();
          Compute();
     }

 

        void RenderTextItem()
        {
        }

        internal override void Draw(SpriteBatch Batch)
        {
            if (!Visible) return;
            if (Buffer!=null)
            {
            TempV2.X = X;
            TempV2.Y = Y;
            // Centering uses integer division on the texture size, so a 101-pixel-wide buffer
            // moves 50 left. Right justification adds to any LeftRight centering: width 100 at X
            // 200 ends at 200 - 50 - 100 = 50.
            if ((Centered == Center.All) || (Centered == Center.LeftRight))
            {
                TempV2.X -= Buffer.Width / 2;
            }
            if ((Centered == Center.All) || (Centered == Center.UpDown))
            {
                TempV2.Y -= Buffer.Height / 2;
            }
            if (Justification == Justify.Right)
            {
                TempV2.X -= Buffer.Width;
            }

            Batch.Draw(Buffer, TempV2, NormalColor);
            }
            else
            {
                TempV2.X = X;
                TempV2.Y = Y;
                Vector2 M = UISystem.FontGlyphs[(int)TextFont].MeasureString(Text);
                // A dimension under 1 becomes 8. Compute uses the same rule, so SizeBox matches
                // what is drawn. Example: text measuring 40 by 20 at (100, 60) with Center.All is
                // drawn from (80, 50).
                if (M.X < 1) M.X = 8;
                if (M.Y < 1) M.Y = 8;
                if ((Centered == Center.All) || (Centered == Center.LeftRight))
                {
                    TempV2.X -= M.X / 2;
                }
                if ((Centered == Center.All) || (Centered == Center.UpDown))
                {
                    TempV2.Y -= M.Y / 2;
                }
                if (Justification == Justify.Right)
                {
                    TempV2.X -= M.X;
                }

                Batch.DrawString(UISystem.FontGlyphs[(int)TextFont], Text, TempV2, NormalColor);
            }
            base.Draw(Batch);
        }

        /// <summary>
        /// Same placement as the other overload, but ParentX and ParentY are added to X and Y
        /// first, so X and Y act as offsets within the parent.
        /// </summary>
        internal override void Draw(SpriteBatch Batch, int ParentX, int ParentY)
        {
            if (!Visible) return;
            if (Buffer != null)
            {
                TempV2.X = X + ParentX;
                TempV2.Y = Y + ParentY;
                if ((Centered == Center.All) || (Centered == Center.LeftRight))
                {
                    TempV2.X -= Buffer.Width / 2;
                }
                if ((Centered == Center.All) || (Centered == Center.UpDown))
                {
                    TempV2.Y -= Buffer.Height / 2;
                }
                if (Justification == Justify.Right)
                {
                    TempV2.X -= Buffer.Width;
                }

                Batch.Draw(Buffer, TempV2, NormalColor);
            }
            else
            {
                TempV2.X = X + ParentX;
                TempV2.Y = Y + ParentY;
                Vector2 M = UISystem.FontGlyphs[(int)TextFont].MeasureString(Text);
                if (M.X < 1) M.X = 8;
                if (M.Y < 1) M.Y = 8;
                if ((Centered == Center.All) || (Centered == Center.LeftRight))
                {
                    TempV2.X -= M.X / 2;
                }
                if ((Centered == Center.All) || (Centered == Center.UpDown))
                {
                    TempV2.Y -= M.Y / 2;
                }
                if (Justification == Justify.Right)
                {
                    TempV2.X -= M.X;
                }

                Batch.DrawString(UISystem.FontGlyphs[(int)TextFont], Text, TempV2, NormalColor);
            }
            base.Draw(Batch, ParentX, ParentY);
        }

        /// <summary>
        /// SizeBox holds the unshifted size; centering and justification are applied only at draw
        /// time.
        /// </summary>
        internal override void Compute()
        {
        if (Buffer!=null)
        {
         SizeBox.X = Buffer.Width;
         SizeBox.Y = Buffer.Height;
        }
        else
        {
           Vector2 M = UISystem.FontGlyphs[(int)TextFont].MeasureString(Text);
           if (M.X<1) M.X=8;
           if (M.Y<1) M.Y=8;
           SizeBox = M;
        }
        }

    }
}
