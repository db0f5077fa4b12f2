using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace UILibrary
{
    // a UIGridFrameWindow is background with a grid that tiles to any size
    public class UIGridFrameWindow : UIWindow
    {
        /// <summary>
        /// The texture is split into a 4x4 grid of cells: corners come from the outer cells, and
        /// the two middle columns and rows are stretched to fill the edges and center.
        /// </summary>
        internal Texture2D BackgroundGrid = null;   // the background grid
        public int Width = 0;
        public int Height = 0;
        public bool Autosize = false;   // if the window should be automatically sized to fit any graphics or caption

        // for HUD
        public int MoveToX = -1;
        /// <summary>
        /// Only MoveToX drives sliding in Update; this value is stored but never moved toward.
        /// </summary>
        public int MoveToY = -1;
        /// <summary>
        /// Pixels per Update call, not per second, so slide speed follows the frame rate.
        /// </summary>
        public int MoveSpeed = 2;

        // the caption text
        public UITextLabel Caption = null;
        internal Texture2D TitleGridBackground = null;   // the background grid for the title bar
        /// <summary>
        /// Set to a quarter of the texture width, so the texture is expected to be square and a
        /// multiple of four pixels wide.
        /// </summary>
        private int CellSize = 0;
        Color DrawColor = Color.White;

        // initialize
        public UIGridFrameWindow()
        {
            Autosize = false;
            BackgroundGrid = null;
            Visible = false;
            Caption = null;
        }

        /// <summary>
        /// Steps X toward MoveToX and then clamps it, so a MoveSpeed that doesn't divide the
        /// distance still lands exactly on the target. -1 means no slide is pending, so -1 itself
        /// can never be a slide target.
        /// </summary>
        public override bool Update(float SecondsPassed)
        {
            // used when the menu slides from side to side

            if (MoveToX != -1)
            {
                // MoveToX is set when the window is to slide to another location
                // this code moves the window until it reaches that position

                if (X > MoveToX)
                {
                    X -= MoveSpeed;
                    if (X < MoveToX)
                        X = MoveToX;
                }
                else if (X < MoveToX)
                {
                    X += MoveSpeed;
                    if (X > MoveToX)
                        X = MoveToX;
                }
            }

            base.Update(SecondsPassed);
            return false;
        }

        public override void SetWindowAlpha(float Amount)
        {
            // Amount is expected to be in 0..1; 0.5 gives alpha 127. Values outside that range
            // wrap when cast to byte.
            DrawColor.A = (byte)(255 * Amount);
            base.SetWindowAlpha(Amount);
        }

        internal override void Draw(SpriteBatch Batch)
        {
            // Without a loaded grid, the caption is skipped as well. Only the children drawn by
            // the base class still appear.
            if (BackgroundGrid != null && !BackgroundGrid.IsDisposed)
            {
                // Render a grid background if one is available
                RenderBackground(Batch, 0, 0);

                // and draw the caption if one is availble
                if (Caption != null)
                    Caption.Draw(Batch, X, Y);
            }

            base.Draw(Batch);
        }

        internal override void Draw(SpriteBatch Batch, int ParentX, int ParentY)
        {
              if (BackgroundGrid != null && !BackgroundGrid.IsDisposed)
            {
                // Render a grid background if one is available
                RenderBackground(Batch, ParentX, ParentY);

                // and draw the caption if one is availble
                if (Caption != null)
                    Caption.Draw(Batch, X + ParentX, Y + ParentY);
            }

            base.Draw(Batch, ParentX, ParentY);
        }

        // setup with a title default grid
        public void CreateWithTitle(int Left, int Top, int width, int height, string TitleName, Fonts TitleFontNumber, Color TitleTextColor, int TX, int TY, string GridName)
        {
            X = Left;
            Y = Top;
            Width = width;
            Height = height;

            Caption = new UITextLabel();
            Caption.SetUp(TX, TY, TitleName, TitleFontNumber, TitleTextColor);

            // Assigned by the load, so any earlier grid is replaced. If the load fails the grid
            // becomes null and the frame draws nothing.
            SetBackgroundGrid(GridName);
            
            SizeBox.X = Width;
            SizeBox.Y = Height;
        }

        // load the background grid texture
        public void SetBackgroundGrid(string GridName)
        {
            // Any load failure is swallowed and leaves BackgroundGrid null. CellSize keeps its
            // previous value in that case.
            try
            {
				BackgroundGrid = UISystem.Content.Load<Texture2D>(GridName);
				CellSize = BackgroundGrid.Width / 4;
            }
            catch
            {
                BackgroundGrid = null;
            }
        }

        public void CreateNoTitle(int Left, int Top, int width, int height, string GridName)
        {
            X = Left;
            Y = Top;
            Width = width;
            Height = height;

            // load the background grid if one is named
            if (GridName != "")
                SetBackgroundGrid(GridName);
            else
                BackgroundGrid = null;

            SizeBox.X = Width;
            SizeBox.Y = Height;
        }

        public void Resize(int Left, int Top, int width, int height)
        {
            X = Left;
            Y = Top;
            Width = width;
            Height = height;
            Compute();

            SizeBox.X = Width;
            SizeBox.Y = Height;
        }

        // assumes that Batch.Begin() was called
        internal void RenderBackground(SpriteBatch Batch, int ParentX, int ParentY)
        {
            // Render directly from the grid texture
            // draw the top left corner
            Batch.Draw(BackgroundGrid, new Vector2(X + ParentX, Y + ParentY), new Rectangle(0, 0, CellSize, CellSize), DrawColor);

            // top edge
            Batch.Draw(BackgroundGrid,
                       new Rectangle(CellSize + X + ParentX, 0 + Y+ParentY, Width - (CellSize * 2), CellSize),
                       new Rectangle(CellSize, 0, CellSize * 2, CellSize),
                       DrawColor );

            // top right corner
            Batch.Draw(BackgroundGrid, new Vector2(Width - CellSize + X + ParentX, 0 + Y + ParentY), new Rectangle(CellSize * 3, 0, CellSize, CellSize), DrawColor);

            // left edge
            Batch.Draw(BackgroundGrid, new Rectangle(X + ParentX, CellSize + Y + ParentY, CellSize, Height - (CellSize * 2)), new Rectangle(0, CellSize, CellSize, CellSize * 2), DrawColor);

            // center fill
            Batch.Draw(BackgroundGrid,
                       new Rectangle(CellSize + X + ParentX, CellSize + Y + ParentY, Width - (CellSize * 2), Height - (CellSize * 2)), 
                       new Rectangle(CellSize, CellSize, CellSize * 2, CellSize * 2),
                       DrawColor );

            // right edge
            Batch.Draw(BackgroundGrid, new Rectangle(Width - CellSize + X + ParentX, CellSize + Y + ParentY, CellSize, Height - (CellSize * 2)), new Rectangle(CellSize * 3, CellSize, CellSize, CellSize * 2), DrawColor);
            
            // draw the bottom left corner
            Batch.Draw(BackgroundGrid, new Vector2(X + ParentX, Height - CellSize + Y + ParentY), new Rectangle(0, CellSize * 3, CellSize, CellSize), DrawColor);

            // bottom edge
            Batch.Draw(BackgroundGrid,
                       new Rectangle(CellSize + X + ParentX, Height - CellSize + Y + ParentY, Width - (CellSize * 2), CellSize),
                       new Rectangle(CellSize, CellSize * 3, CellSize * 2, CellSize),
                       DrawColor );

            // draw the bottom right corner
            Batch.Draw(BackgroundGrid, new Vector2(Width + X + ParentX - CellSize, Height - CellSize + Y + ParentY), new Rectangle(CellSize * 3, CellSize * 3, CellSize, CellSize), DrawColor);
        }

    }
}
