/*
 * Draws a texture as a window element, with options to swap in a second texture, scale it, centre
 * it on its X/Y, tint and rotate it, and place a text caption beside, above or below it. One of
 * the SetUp or SetPicture overloads must run first, because they store the texture, size SizeBox
 * to it and set a full-texture source rectangle. The caption setters read SizeBox to place the
 * label, so they belong after the picture is set. Each Draw recomputes sizes from whichever
 * texture is shown, applies scale and centring to find the screen rectangle, draws the picture and
 * then the caption at the same offset, and finally lets the base window draw its children. Alpha
 * changes go to the tint, the caption and the base window together.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace UILibrary
{
    public class UIPictureWindow : UIWindow
    {
        internal Texture2D PictureBuffer;
        /// <summary>
        /// Drawn in place of PictureBuffer while ShowSecondImage is true, so it must be set before
        /// that flag is turned on.
        /// </summary>
        internal Texture2D PictureBuffer2;
        /// <summary>
        /// Set from the texture by SetUp, but overwritten on every drawn frame with the size of
        /// whichever texture is shown.
        /// </summary>
        internal int DisplayWidth = 0;
        internal int DisplayHeight = 0;
        public Center Centered = Center.None;
        /// <summary>
        /// Always starts at 0,0; Draw sets its width and height to the whole shown texture each
        /// frame.
        /// </summary>
        Rectangle SourceRectangle;
        Rectangle DestinationRectangle;

        public Color DrawColor = Color.White;
        // default 0
        public Vector2 Origin = Vector2.Zero;
        public float Rotation = 0;
        /// <summary>
        /// A uniform scale that Draw copies into ScaleX and ScaleY only while both are still 1;
        /// once copied, later changes to Scale are ignored until both are reset to 1.
        /// </summary>
        public float Scale = 1;
        public float ScaleX = 1;
        public float ScaleY = 1;
        public bool ShowSecondImage = false;
        internal UITextLabel Caption = null;
        internal CaptionTypes CaptionType;
        /// <summary>
        /// The height used to centre Left and Right captions, set by SetCaptionOverrideSize.
        /// </summary>
        public int OverrideTextHeight = 0;

        /// <summary>
        /// Working screen position for the current Draw: own X/Y plus the parent offset, then
        /// adjusted for centring and a top caption.
        /// </summary>
        Vector2 v;

        /// <summary>
        /// UpDown centres vertically on Y, LeftRight horizontally on X, All on both; None treats
        /// X/Y as the top-left corner.
        /// </summary>
        public enum Center
        {
            None,
            UpDown,
            LeftRight,
            All
        }

        public enum CaptionTypes
        {
            None,
            Left,
            Right,
            Bottom,
            Top
        }

        public UIPictureWindow()
        {
            CaptionType = CaptionTypes.None;
        }

        public void SetOriginToCenter()
        {
            // Built from the current DisplayWidth/Height, which Draw resets to the shown texture's
            // size, so a size from SetDrawSize only counts if this is called before the next Draw.
            Origin = new Vector2(DisplayWidth / 2f, DisplayHeight / 2f);
        }

        public override void SetVisible(bool IsVisible)
        {
            Visible = IsVisible;
            // The caption is not in Children, so it has to be shown or hidden separately.
            if (Caption != null) Caption.SetVisible(Visible);

            if (Children == null)
                return;

            for (int i = 0; i < Children.Count; i++)
            {
                if (Children[i] != null)
                {
                    Children[i].SetVisible(IsVisible);
                }
            }
        }

        // This returns true if this object has a caption.
        public bool HasCaption()
        {
            if (Caption == null)
                return false;

            if (Caption.Text == null)
                return false;

            if (Caption.Text == "")
                return false;

            // It has a caption.
            return true;
        }

        // This changes the caption text that is displayed, but automatically
        // places it so that it is always positioned correctly relative
        // to the picture, and with centering.
        public void ChangeCaptionText(string CaptionText)
        {
            if (Caption == null)
                return;

            // Placement below is recomputed from Caption.SizeBox as it stands after the new text
            // is assigned; Top and Bottom only move X, Right only moves Y and keeps its X gap.
            Caption.Text = CaptionText;

            // Center it.
            if (CaptionType == CaptionTypes.Top)
            {
                Caption.X = ((int)SizeBox.X - (int)Caption.SizeBox.X) / 2;
            }

            // Center it.
            if (CaptionType == CaptionTypes.Bottom)
            {
                Caption.X = ((int)SizeBox.X - (int)Caption.SizeBox.X) / 2;
            }

            // Center it.
            if (CaptionType == CaptionTypes.Right)
            {
                Caption.Y = ((int)SizeBox.Y - (int)Caption.SizeBox.Y) / 2;
            }

            //  Left.
            if (CaptionType == CaptionTypes.Left)
            {
                Caption.X = -(int)Caption.SizeBox.X;
                // Vertical centring here uses the label's own height, not OverrideTextHeight.
                Caption.Y = ((int)SizeBox.Y - (int)Caption.SizeBox.Y) / 2;
            }
        }


        // Sets up the caption text to display with this picture.
        public void SetCaption(string CaptionText, CaptionTypes Type, Fonts CaptionFont, Color CaptionColor)
        {
            if (Caption == null)
            {
                // An existing label is reused; with CaptionTypes.None the label is created if
                // absent but none of the branches below set it up.
                Caption = new UITextLabel();
            }

            CaptionType = Type;

            // Create Caption.
            if (Type == CaptionTypes.Top)
            {
                Caption.SetUp(0, 0, CaptionText, CaptionFont, CaptionColor);
                // Example: a 200-wide picture and an 80-wide label give X = (200 - 80) / 2 = 60; a
                // label wider than the picture gets a negative X and overhangs both sides.
                Caption.X = ((int)SizeBox.X - (int)Caption.SizeBox.X) / 2;
            }
            if (Type == CaptionTypes.Bottom)
            {
                // Y starts at the picture's height, so the label sits directly below it.
                Caption.SetUp(0, (int)SizeBox.Y, CaptionText, CaptionFont, CaptionColor);
                Caption.X = ((int)SizeBox.X - (int)Caption.SizeBox.X) / 2;
            }
            if (Type == CaptionTypes.Right)
            {
                // A 5-pixel gap separates the label from the picture's right edge.
                Caption.SetUp((int)SizeBox.X + 5, 0, CaptionText, CaptionFont, CaptionColor);
                Caption.Y = ((int)SizeBox.Y - (int)Caption.SizeBox.Y) / 2;
            }
            if (Type == CaptionTypes.Left)
            {
                Caption.SetUp(0, 0, CaptionText, CaptionFont, CaptionColor);
                // Negative X puts the label's right edge on the picture's left edge.
                Caption.X = -(int)Caption.SizeBox.X;
                Caption.Y = ((int)SizeBox.Y - (int)Caption.SizeBox.Y) / 2;
            }
        }

        // Sets up the caption text to display with this picture.
        public void SetCaptionOverrideSize(string CaptionText, 
            CaptionTypes Type, Fonts CaptionFont,
            Color CaptionColor, int OverrideHeight)
        {
            if (Caption == null)
            {
                Caption = new UITextLabel();
            }

            CaptionType = Type;

            // Create Caption.
            if (Type == CaptionTypes.Top)
            {
                Caption.SetUp(0, 0, CaptionText, CaptionFont, CaptionColor);
                Caption.X = ((int)SizeBox.X - (int)Caption.SizeBox.X) / 2;
            }
            if (Type == CaptionTypes.Bottom)
            {
                Caption.SetUp(0, (int)SizeBox.Y, CaptionText, CaptionFont, CaptionColor);
                Caption.X = ((int)SizeBox.X - (int)Caption.SizeBox.X) / 2;
            }
            if (Type == CaptionTypes.Right)
            {
                // Unlike SetCaption, the Right label here starts at the picture's edge with no
                // gap.
                Caption.SetUp((int)SizeBox.X, 0, CaptionText, CaptionFont, CaptionColor);
                // Zero means no override, so the label's measured height is used; e.g. a 100-tall
                // picture with override 30 gives Y = (100 - 30) / 2 = 35.
                if (OverrideHeight != 0) OverrideTextHeight = OverrideHeight;
                else OverrideTextHeight = (int)Caption.SizeBox.Y;
                Caption.Y = ((int)SizeBox.Y - OverrideTextHeight) / 2;
            }
            if (Type == CaptionTypes.Left)
            {
                Caption.SetUp(0, 0, CaptionText, CaptionFont, CaptionColor);
                Caption.X = -(int)Caption.SizeBox.X;
                if (OverrideHeight != 0) OverrideTextHeight = OverrideHeight;
                else OverrideTextHeight = (int)Caption.SizeBox.Y;
                Caption.Y = ((int)SizeBox.Y - OverrideTextHeight) / 2;
            }
        }

        public void SetPosition(int Left, int Top)
        {
            X = Left;
            Y = Top;
        }

        public void SetUp(int Left, int Top, Texture2D Picture)
        {
            X = Left;
            Y = Top;
            DimBefore = false;
            // Picture must not be null, since its Width and Height are read right away; scale,
            // origin and rotation are left as they were.
            PictureBuffer = Picture;
            DisplayWidth = PictureBuffer.Width;
            DisplayHeight = PictureBuffer.Height;
            SizeBox.X = DisplayWidth;
            SizeBox.Y = DisplayHeight;
            DrawColor = Color.White;
            SourceRectangle = new Rectangle(0, 0, DisplayWidth, DisplayHeight);
        }

        public void SetUp(int Left, int Top, String Picture)
        {
            X = Left;
            Y = Top;
            DimBefore = false;
            try
            {
                PictureBuffer = UISystem.Content.Load<Texture2D>(Picture);
                DisplayWidth = PictureBuffer.Width;
                DisplayHeight = PictureBuffer.Height;
                SizeBox.X = DisplayWidth;
                SizeBox.Y = DisplayHeight;
            }
            catch
            {
                // On any load failure the picture is cleared and sized 0, so Draw skips the image
                // but still draws the base window and children.
                PictureBuffer = null;
                DisplayWidth = 0;
                DisplayHeight = 0;
                SizeBox.X = 0;
                SizeBox.Y = 0;
            }
            DrawColor = Color.White;
            SourceRectangle = new Rectangle(0, 0, DisplayWidth, DisplayHeight);
        }

        public void SetPicture(Texture2D Picture)
        {
            DimBefore = false;
            PictureBuffer = Picture;
            DisplayWidth = PictureBuffer.Width;
            DisplayHeight = PictureBuffer.Height;
            SizeBox.X = DisplayWidth;
            SizeBox.Y = DisplayHeight;
            DrawColor = Color.White;
            SourceRectangle = new Rectangle(0, 0, DisplayWidth, DisplayHeight);
        }

        public void SetPicture(String Picture)
        {
            // Keeps the current position and reloads through the string SetUp, so the same failure
            // handling applies.
            SetUp(X, Y, Picture);
        }

        public void SetUp(int Left, int Top, String Picture, String Picture2)
        {
            X = Left;
            Y = Top;
            DimBefore = false;
            // No try here, so a failed load of either asset propagates to the caller; the size
            // comes from the first picture only.
            PictureBuffer = UISystem.Content.Load<Texture2D>(Picture);
            PictureBuffer2 = UISystem.Content.Load<Texture2D>(Picture2);
            DisplayWidth = PictureBuffer.Width;
            DisplayHeight = PictureBuffer.Height;
            SizeBox.X = DisplayWidth;
            SizeBox.Y = DisplayHeight;
            DrawColor = Color.White;
            SourceRectangle = new Rectangle(0, 0, DisplayWidth, DisplayHeight);
        }

        public void SetPicture2(Texture2D Picture)
        {
            DimBefore = false;
            // Sizes are left untouched; Draw takes the second texture's size only while
            // ShowSecondImage is true.
            PictureBuffer2 = Picture;
        }

        public void SetUp(int Left, int Top, Texture2D Picture, Texture2D Picture2)
        {
            this.X = Left;
            this.Y = Top;
            DimBefore = false;
            PictureBuffer = Picture;
            PictureBuffer2 = Picture2;
            DisplayWidth = PictureBuffer.Width;
            DisplayHeight = PictureBuffer.Height;
            SizeBox.X = DisplayWidth;
            SizeBox.Y = DisplayHeight;
            DrawColor = Color.White;
            SourceRectangle = new Rectangle(0, 0, DisplayWidth, DisplayHeight);
        }

        public void SetDrawSize(int NewWidth, int NewHeight)
        {
            // Draw resets DisplayWidth and DisplayHeight from the texture, so the new size reaches
            // the drawn picture through the scales.
            DisplayHeight = NewHeight;
            DisplayWidth = NewWidth;
            SizeBox.X = DisplayWidth;
            SizeBox.Y = DisplayHeight;
            // Example: a 64x32 texture with SetDrawSize(128, 16) gives ScaleX 2 and ScaleY 0.5.
            ScaleX = (float)NewWidth / PictureBuffer.Width;
            ScaleY = (float)NewHeight / PictureBuffer.Height;
        }

        internal override void Draw(SpriteBatch Batch)
        {
            // Draws with no parent offset, i.e. X/Y are screen coordinates.
            Draw(Batch, 0, 0);
        }

        internal override void Draw(SpriteBatch Batch, int ParentX, int ParentY)
        {
            if (Visible == false) return;
            if (Scale != 1 && ScaleX == 1 && ScaleY == 1)
            {
                ScaleX = Scale;
                ScaleY = Scale;
            }
            // A zero scale or a disposed texture skips only the picture and caption; base.Draw
            // below still runs.
            if (PictureBuffer != null &&
                Visible == true &&
                ScaleX != 0 && ScaleY != 0 &&
                PictureBuffer.IsDisposed == false)
            {
                v.X = X + ParentX;
                v.Y = Y + ParentY;
                DisplayWidth = PictureBuffer.Width;
                DisplayHeight = PictureBuffer.Height;
                this.SourceRectangle.Width = PictureBuffer.Width;
                this.SourceRectangle.Height = PictureBuffer.Height;
                if (ShowSecondImage == true)
                {
                    DisplayWidth = PictureBuffer2.Width;
                    DisplayHeight = PictureBuffer2.Height;
                    this.SourceRectangle.Width = PictureBuffer2.Width;
                    this.SourceRectangle.Height = PictureBuffer2.Height;
                }

                if (Centered == Center.LeftRight || Centered == Center.All)
                {
                    // Example: a 100-wide texture at ScaleX 2 moves left by (int)(100 * 2 / 2.0) =
                    // 100, so X becomes the horizontal centre.
                    v.X -= (int)(SourceRectangle.Width * ScaleX / 2.0);
                }
                if (Centered == Center.UpDown || Centered == Center.All)
                {
                    v.Y -= (int)(SourceRectangle.Height * ScaleY / 2.0);
                }
                if (CaptionType == CaptionTypes.Top)
                {
                    // The picture is pushed down by the label height so that a Top caption, placed
                    // at Y 0, sits above it.
                    v.Y += Caption.SizeBox.Y;
                }

                // Draw the picture.
                DestinationRectangle.X = (int)v.X;
                DestinationRectangle.Y = (int)v.Y;
                // Scaled sizes are truncated, e.g. 101 * 1.5 = 151.5 becomes 151.
                DestinationRectangle.Width = (int)(this.SourceRectangle.Width * ScaleX);
                DestinationRectangle.Height = (int)(this.SourceRectangle.Height * ScaleY);
                if (ShowSecondImage == false)
                {
                    Batch.Draw(PictureBuffer, DestinationRectangle, SourceRectangle,
                        DrawColor,
                        Rotation,
                        Origin,
                        SpriteEffects.None,
                        0.0f);
                }
                else
                {
                    Batch.Draw(PictureBuffer2, DestinationRectangle, SourceRectangle,
                        DrawColor,
                        Rotation,
                        Origin,
                        SpriteEffects.None,
                        0.0f);
                }

                // Draw the caption if there is one, moved with the centred picture.
                if (Caption != null) Caption.Draw(Batch, (int)v.X, (int)v.Y - (CaptionType == CaptionTypes.Top ? (int)Caption.SizeBox.Y : 0));
            }

            // Children are drawn relative to the unshifted parent offset, not the centred
            // position.
            base.Draw(Batch, ParentX, ParentY);
        }



        public override void SetWindowAlpha(float Amount)
        {
            // Amount is expected in 0 to 1; e.g. 0.5 gives 127.5, truncated to 127.
            DrawColor.A = (byte)(255.0f * Amount);

            if (Caption != null)
            {
                Caption.SetWindowAlpha(Amount);
            }

            base.SetWindowAlpha(Amount);
        }

        public override void FadeWindowAlpha(float Amount)
        {
            // This lowers the picture's own alpha by Amount, no lower than 0, and the caption and
            // base window take the picture's new alpha.
            float A = DrawColor.A / 255.0f;
            // Example: alpha 200 is about 0.784; fading by 0.25 leaves about 0.534, stored as 136.
            A -= Amount;
            if (A < 0.0f) A = 0.0f;
            DrawColor.A = (byte)(255.0f * A);

            if (Caption != null)
            {
                Caption.SetWindowAlpha(A);
            }

            base.SetWindowAlpha(A);
        }
    }
}
