using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace UILibrary
{
    /// <summary>
    /// A picture window whose drawn size can be cut down to a fraction of the picture.
    /// </summary>
    public class UIPictureWindowClipped : UIWindow
    {
        #region Variables
        //---------------------------------------------------------------------------
        //                                                                   VARIABLES
        //---------------------------------------------------------------------------
        public Color DrawColor = Color.White;

        internal Texture2D PictureBuffer;
        internal int DisplayWidth;
        internal int DisplayHeight;

        private Rectangle SourceRectangle;
        private Rectangle ClippedRectangle;
        private Rectangle DestinationRectangle;
        private Vector2 v;

        private Vector2 Origin = Vector2.Zero;
        #endregion

        #region Direct Set Functions
        //---------------------------------------------------------------------------
        //                                                         DIRECT SET FUNCTIONS
        //---------------------------------------------------------------------------

        public override void SetVisible(bool IsVisible)
        {
            Visible = IsVisible;
            // A null child list is allowed; the visibility change then applies to this window
            // only.
            if (Children == null) return;
            for (int i = 0; i < Children.Count; i++)
            {
                if (Children[i] != null)
                    Children[i].SetVisible(IsVisible);
            }
        }

        /// <summary>
        /// Used to set the position x and y.  
        /// Use the parent changed method for classes that inherit UIWindow
        /// </summary>
        /// <param name="Left">The x for the control</param>
        /// <param name="Top">The y for the control</param>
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

            PictureBuffer = Picture;
            // The display size and size box take the texture's full dimensions, and clipping
            // starts at the full picture.
            DisplayWidth = PictureBuffer.Width;
            DisplayHeight = PictureBuffer.Height;

            SizeBox.X = DisplayWidth;
            SizeBox.Y = DisplayHeight;
            DrawColor = Color.White;

            SourceRectangle = new Rectangle(0, 0, DisplayWidth, DisplayHeight);
            ClippedRectangle = SourceRectangle;

            Origin = Vector2.Zero;
        }

        public void SetClip(float ClipX, float ClipY)
        {
            ClippedRectangle = SourceRectangle;

            // ClipX and ClipY are fractions of the full size, truncated. For example, 0.5 of 200
            // gives 100, and 0 gives 0, which suppresses drawing.
            ClippedRectangle.Width = (int)(ClippedRectangle.Width * ClipX);
            ClippedRectangle.Height = (int)(ClippedRectangle.Height * ClipY);
        }

        /// <summary>
        /// Used to setup the picture window with all required parameters.
        /// </summary>
        /// <param name="Left">The x for the upper-left corner</param>
        /// <param name="Top">The y for the upper-left corner.</param>
        /// <param name="Picture">The texture i.e "Coins"</param>
        public void SetUp(int Left, int Top, string Picture)
        {
            X = Left;
            Y = Top;
            DimBefore = false;

            // As with the texture overload, clipping starts at the full picture.
            PictureBuffer = UISystem.Content.Load<Texture2D>(Picture);
            DisplayWidth = PictureBuffer.Width;
            DisplayHeight = PictureBuffer.Height;

            SizeBox.X = DisplayWidth;
            SizeBox.Y = DisplayHeight;
            DrawColor = Color.White;

            SourceRectangle = new Rectangle(0, 0, DisplayWidth, DisplayHeight);
            ClippedRectangle = SourceRectangle;

            Origin = Vector2.Zero;
        }

        

        /// <summary>
        /// Used to change the picture associated with this window. (i.e. health changes)
        /// </summary>
        /// <param name="Picture">New picture to show</param>
        public void SetPicture(string Picture)
        {
            DimBefore = false;

            PictureBuffer = UISystem.Content.Load<Texture2D>(Picture);
            DisplayWidth = PictureBuffer.Width;
            DisplayHeight = PictureBuffer.Height;

            SizeBox.X = DisplayWidth;
            SizeBox.Y = DisplayHeight;
            DrawColor = Color.White;

            SourceRectangle = new Rectangle(0, 0, DisplayWidth, DisplayHeight);

            Origin = Vector2.Zero;
        }

        /// <summary>
        /// Used to change the picture associated with this window. (i.e. health changes)
        /// </summary>
        /// <param name="Picture">New picture to show</param>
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

            Origin = Vector2.Zero;
        }

        public void SetOrigin(int Left, int Top)
        {
            Origin.X = Left;
            Origin.Y = Top;
        }

        #endregion

        #region Draw
        //---------------------------------------------------------------------------
        //                                                                 DRAW METHODS
        //---------------------------------------------------------------------------
        /// <summary>
        /// The draw method
        /// </summary>
        /// <param name="Batch">The SpriteBatch to draw from</param>
        internal override void Draw(SpriteBatch Batch)
        {
            Draw(Batch, 0, 0);
        }
        /// <summary>
        /// ParentX and ParentY shift this window to screen space. The same offsets are passed to
        /// the children.
        /// </summary>
        internal override void Draw(SpriteBatch Batch, int ParentX, int ParentY)
        {
            if (Visible == false) return;
            if (PictureBuffer != null && Visible == true)
            {
                v.X = X + ParentX;
                v.Y = Y + ParentY;

                DestinationRectangle.X = (int)v.X;
                DestinationRectangle.Y = (int)v.Y;
                DestinationRectangle.Width = ClippedRectangle.Width;
                DestinationRectangle.Height = ClippedRectangle.Height;

                // Only the clipped part of the picture is drawn, at its own size. A zero width or
                // height skips the sprite, but the children are still drawn.
                if (ClippedRectangle.Width != 0 && ClippedRectangle.Height != 0) Batch.Draw(PictureBuffer, DestinationRectangle, ClippedRectangle, DrawColor,0,Origin,SpriteEffects.None,0.0f);
            }
            base.Draw(Batch, ParentX, ParentY);
        }
        #endregion

        public override void SetWindowAlpha(float Amount)
        {
            // Sets only the alpha byte of the tint. For example, 0.5 gives 127 because the cast
            // truncates.
            DrawColor.A = (byte)(255 * Amount);

            base.SetWindowAlpha(Amount);
        }

    }
}
