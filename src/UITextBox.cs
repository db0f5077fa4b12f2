/*
 * Word-wraps a string into lines that fit a given width and draws a fixed number of them at a
 * time, optionally over a stretched nine-part background. Setup stores the layout, creates a fresh
 * TextLines list, runs BreakTextIntoLines once and sizes the box from the number of lines to show
 * plus the padding. The text is re-wrapped nowhere else, so changing Text after Setup does not
 * change what is drawn. Draw renders the lines starting at FirstLineToDisplay, and the scroll,
 * page and top methods only move that index within the wrapped lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace UILibrary
{
    /// <summary>
    /// Class to handle a basic text box, put text together and displays it
    /// </summary>
    public class UITextBox : UIWindow
    {
        //The text inside
        public string Text;

        //An array of text
        private List<string> TextLines;
        private int TotalLines;
        private int LinesToDisplay;
        /// <summary>
        /// Index into TextLines of the top visible line; the scroll and page methods keep it
        /// between 0 and TextLines.Count - LinesToDisplay when there are more lines than fit.
        /// </summary>
        private int FirstLineToDisplay;
        private Fonts TextFont;
        private Color TextColor;

        private List<UITextLabel> TextLinesDisplayed;
        /// <summary>
        /// Read at draw time, so it can be switched after Setup; when set, each line is centred
        /// within TextWidth.
        /// </summary>
        public bool CenterLinesAcross = false;

        /// <summary>
        /// Wrap width, which is MaxWidth minus the TextOffsetX padding on both sides.
        /// </summary>
        private int TextWidth;
        private int TextOffsetX;
        private int TextOffsetY;

        // Background picture holding grid
        internal Texture2D BackgroundGrid;
        /// <summary>
        /// Outer size of the box, used to stretch the background and copied into SizeBox.
        /// </summary>
        private int Width;
        private int Height;

        /// <summary>
        /// Class constructor 
        /// </summary>
        public UITextBox()
        {
       }

        /// <summary>
        /// Set up the window with background picture and child controls inside it
        /// </summary>
        /// <param name="Left"></param>
        /// <param name="Top"></param>
        /// <param name="MaxWidth"></param>
        /// <param name="Message"></param>
        /// <param name="LinesToShow"></param>
        /// <param name="BackgroundTexture"></param>
        public void Setup(int Left, int Top, int TX, int TY, int MaxWidth, string Message, Fonts MessageFont, Color MessageColor, int LinesToShow, string BackgroundTexture)
        {
            // Setup resets the view to the first line, so it can be called again to load new text.
            FirstLineToDisplay = 0;

            X = Left;
            Y = Top;
            Text = Message;
            TextFont = MessageFont;
            TextColor = MessageColor;
            LinesToDisplay = LinesToShow;
            // E.g. MaxWidth 400 with TX 20 leaves 360 pixels for text.
            TextWidth = MaxWidth - TX * 2;
            TextOffsetX = TX;
            TextOffsetY = TY;

            //Create empty lines to fill
            TextLinesDisplayed = new List<UITextLabel>(LinesToDisplay);
            for (int i = 0; i < LinesToDisplay; i++)
            {
                TextLinesDisplayed.Add(new UITextLabel());
            }

            //Update text
            TextLines = new List<string>(1);
            // Must follow the new list, because the wrap appends to TextLines.
            BreakTextIntoLines();
            UpdateDisplayedLines();

            //Check if passing a background texture
            if (BackgroundTexture != "")
                BackgroundGrid = UISystem.Content.Load<Texture2D>(BackgroundTexture);

            //Update width and height
            Width = MaxWidth;
            // Height fits exactly LinesToDisplay lines plus TY padding at top and bottom, e.g. 5
            // lines of a 24-pixel font with TY 10 give 140; it does not depend on how many lines
            // the text wrapped to.
            Height = (LinesToDisplay * UISystem.GetFontHeight(TextFont)) + (TY * 2);
            SizeBox.X = Width;
            SizeBox.Y = Height;
        }

        public override void SetWindowAlpha(float Amount)
        {
            // Only the text colour's alpha changes; Amount is taken as 0..1, e.g. 0.5 gives
            // (byte)127.5 = 127.
            TextColor.A = (byte)(255.0f * Amount);
            base.SetWindowAlpha(Amount);
        }

        private void UpdateDisplayedLines()
        {
            int CurrentLine = 0;

            for (int i = 0; i < LinesToDisplay; i++)
            {
                CurrentLine++;
                if (FirstLineToDisplay + i >= TextLines.Count) return;
            }
        }

        /// <summary>
        /// At least 1 after Setup, because the wrap always adds a line.
        /// </summary>
        public int GetNumberOfTextLines()
        {
            return TextLines.Count;
        }

        /// <summary>
        /// Splits Text on spaces and newlines into words and packs them greedily: a word joins the
        /// line only while the measured line including it stays under TextWidth. Newlines only
        /// separate words; a '^' anywhere in a word ends the line after that word and becomes a
        /// space.
        /// </summary>
        private void BreakTextIntoLines()
        {
            //Clear text temp
            bool MoreText = false;

            //Check if any carriage returns in the string
            Text = Text.Replace("\r", " ");

            //Break up the string into one big line of words
            string[] SingleLine = Text.Split(new char[] { ' ', '\n' });

            string TextTemp;
            string TextCompare;
            bool LineComplete;
            int TempStringCounter = 0;

            while (MoreText == false)
            {
                //Clear info
                LineComplete = false;
                TextCompare = "";
                TextTemp = "";

                while (LineComplete == false)
                {
                    //Add each word to a string
                    TextCompare += SingleLine[TempStringCounter] + " ";

                    //Check if the string is wider than the text
                    if (UISystem.GetTextLength(TextFont, TextCompare) < TextWidth)
                    {
                        //If not then continue the loop
                        TextTemp += SingleLine[TempStringCounter] + " ";
                        TempStringCounter++;
                        // Running out of words ends the line, and below it also ends the outer
                        // loop.
                        if (TempStringCounter >= SingleLine.Length) LineComplete = true;

                        //Check if there is a page feed
                        if (TextTemp.Contains("^"))
                        {
                            LineComplete = true;
                            TextTemp = TextTemp.Replace('^', ' ');
                        }
                    }
                    else
                    {
                        //Otherwise we are done with the line
                        LineComplete = true;
                        // A word wider than a whole line gets a line of its own.
                        if (TextTemp == "")
                        {
                            // Consuming the word here is what keeps the outer loop moving when a
                            // single word is wider than TextWidth.
                            TextTemp = SingleLine[TempStringCounter] + " ";
                            TempStringCounter++;
                        }
                        if (TextTemp.Contains("^"))
                        {
                            TextTemp = TextTemp.Replace('^', ' ');
                        }
                    }
                }

                //Remove double spaces
                TextTemp = TextTemp.Replace("  ", " ");
                // Empty words from repeated spaces each add a space; each pass shortens a run to
                // half its length, rounded up, so three passes bring runs of up to 8 spaces down
                // to one.
                TextTemp = TextTemp.Replace("  ", " ");
                TextTemp = TextTemp.Replace("  ", " ");

                //Reduce the last string as it will be the remaining string
                String StringOut = TextTemp;
                // Trim drops the trailing space every word carries and any space left by a
                // replaced '^'.
                StringOut = StringOut.Trim();

                //Add to array
                TextLines.Add(StringOut);

                //Clear last string and increment text
                if (TempStringCounter >= SingleLine.Length)
                {
                    // An empty Text still splits into one empty word, so at least one line,
                    // possibly empty, is always added.
                    MoreText = true;
                }
            }
        }

        internal override void Draw(SpriteBatch Batch)
        {
            // Top-level draw with no parent offset.
            Draw(Batch, 0, 0);
        }

        internal override void Draw(SpriteBatch Batch, int ParentX, int ParentY)
        {
            //Check if there is a background
            if (BackgroundGrid != null)
            {
                // The background is optional: Setup only loads it when given a texture name other
                // than "".
                RenderBackground(Batch, ParentX, ParentY);
            }

            //Draw text
            int OffsetX;
            // Stops after LinesToDisplay lines or at the end of TextLines, whichever comes first,
            // so a short last page draws fewer lines; each line sits one font height below the
            // previous one.
            for (int i = 0; i < LinesToDisplay && FirstLineToDisplay + i < TextLines.Count; i++)
            {
                if (CenterLinesAcross == false)
                {
                    //Draw text
                    Batch.DrawString(UISystem.FontGlyphs[(int)TextFont], TextLines[FirstLineToDisplay + i], new Vector2(TextOffsetX + X + ParentX, ParentY + Y + TextOffsetY + i * UISystem.GetFontHeight(TextFont)), TextColor);
                }
                else
                {
                    // Centring measures with the font's MeasureString against TextWidth, e.g. a
                    // 200-pixel line in 360 pixels starts 80 pixels past the left padding.
                    OffsetX = (TextWidth - (int)UISystem.FontGlyphs[(int)TextFont].MeasureString(TextLines[FirstLineToDisplay + i]).X) / 2;
                    Batch.DrawString(UISystem.FontGlyphs[(int)TextFont], TextLines[FirstLineToDisplay + i], new Vector2(TextOffsetX + X + ParentX + OffsetX, ParentY + Y + TextOffsetY + i * UISystem.GetFontHeight(TextFont)), TextColor);
                }
            }

            base.Draw(Batch, ParentX, ParentY);
        }

        /// <summary>
        /// Draws the background in nine parts from a texture read as a 4 by 4 grid of GRID_SIZE
        /// cells: the corners come from single cells in columns and rows 0 and 3, and the edges and
        /// centre stretch the middle two-cell spans. With GRID_SIZE 16 and Width 400, the top edge
        /// stretches 32 source pixels over 368. Width and Height need to be at least 2 * GRID_SIZE
        /// for the stretched parts to have a non-negative size.
        /// </summary>
        internal void RenderBackground(SpriteBatch Batch, int ParentX, int ParentY)
        {
            //Draw background
            //Top left
            Batch.Draw(BackgroundGrid, new Vector2(X + ParentX, Y + ParentY), new Rectangle(0, 0, UISystem.GRID_SIZE, UISystem.GRID_SIZE), Color.White);

            //Top
            Batch.Draw(BackgroundGrid, new Rectangle(UISystem.GRID_SIZE + X + ParentX, Y + ParentY, Width - (UISystem.GRID_SIZE * 2), UISystem.GRID_SIZE), new Rectangle(UISystem.GRID_SIZE, 0, UISystem.GRID_SIZE * 2, UISystem.GRID_SIZE), Color.White);

            //Top right
            Batch.Draw(BackgroundGrid, new Vector2(Width - UISystem.GRID_SIZE + X + ParentX, Y + ParentY), new Rectangle(UISystem.GRID_SIZE * 3, 0, UISystem.GRID_SIZE, UISystem.GRID_SIZE), Color.White);

            //Left
            Batch.Draw(BackgroundGrid, new Rectangle(X + ParentX, UISystem.GRID_SIZE + Y + ParentY, UISystem.GRID_SIZE, Height - (UISystem.GRID_SIZE * 2)), new Rectangle(0, UISystem.GRID_SIZE, UISystem.GRID_SIZE, UISystem.GRID_SIZE * 2), Color.White);

            //Center
            Batch.Draw(BackgroundGrid, new Rectangle(UISystem.GRID_SIZE + X + ParentX, UISystem.GRID_SIZE + Y + ParentY, Width - (UISystem.GRID_SIZE * 2), Height - (UISystem.GRID_SIZE * 2)), new Rectangle(UISystem.GRID_SIZE, UISystem.GRID_SIZE, UISystem.GRID_SIZE * 2, UISystem.GRID_SIZE * 2), Color.White);

            //Right
            Batch.Draw(BackgroundGrid, new Rectangle(Width - UISystem.GRID_SIZE + X + ParentX, UISystem.GRID_SIZE + Y + ParentY, UISystem.GRID_SIZE, Height - (UISystem.GRID_SIZE * 2)), new Rectangle(UISystem.GRID_SIZE * 3, UISystem.GRID_SIZE, UISystem.GRID_SIZE, UISystem.GRID_SIZE * 2), Color.White);

            //Bottom left
            Batch.Draw(BackgroundGrid, new Vector2(X + ParentX, Height - UISystem.GRID_SIZE + Y + ParentY), new Rectangle(0, UISystem.GRID_SIZE * 3, UISystem.GRID_SIZE, UISystem.GRID_SIZE), Color.White);

            //Bottom
            Batch.Draw(BackgroundGrid, new Rectangle(UISystem.GRID_SIZE + X + ParentX, Height - UISystem.GRID_SIZE + Y + ParentY, Width - (UISystem.GRID_SIZE * 2), UISystem.GRID_SIZE), new Rectangle(UISystem.GRID_SIZE, UISystem.GRID_SIZE * 3, UISystem.GRID_SIZE * 2, UISystem.GRID_SIZE), Color.White);

            //Bottom right
            Batch.Draw(BackgroundGrid, new Vector2(Width + X + ParentX - UISystem.GRID_SIZE, Height - UISystem.GRID_SIZE + Y + ParentY), new Rectangle(UISystem.GRID_SIZE * 3, UISystem.GRID_SIZE * 3, UISystem.GRID_SIZE, UISystem.GRID_SIZE), Color.White);
        }

        public bool ScrollUp()
        {
            // Returns false when already at the top, so the caller can tell nothing moved.
            if (FirstLineToDisplay == 0) return false;
            FirstLineToDisplay--;
            UpdateDisplayedLines();
            return true;
        }

        public bool ScrollDown()
        {
            if (FirstLineToDisplay + LinesToDisplay + 1 > TextLines.Count) return false;
            FirstLineToDisplay++;
            UpdateDisplayedLines();
            return true;
        }

        public bool PageUp()
        {
            //Check if on first page
            if (FirstLineToDisplay == 0) return false;
            // Within one page of the top it goes straight to 0.
            if (FirstLineToDisplay < LinesToDisplay)
            {
                FirstLineToDisplay = 0;
                UpdateDisplayedLines();
                return true;
            }

            FirstLineToDisplay -= LinesToDisplay;
            // Snaps back to a page boundary: with 4 lines shown, a top of 9 becomes 5 and then 4,
            // and a top of 6 becomes 2 and then 0. The integer division needs LinesToDisplay above
            // zero.
            FirstLineToDisplay = (FirstLineToDisplay / LinesToDisplay) * LinesToDisplay;

            if (FirstLineToDisplay < 0) FirstLineToDisplay = 0;

            UpdateDisplayedLines();
            return true;
        }

        /// <summary>
        /// Display the top page
        /// </summary>
        public void GoToTop()
        {
            FirstLineToDisplay = 0;
            UpdateDisplayedLines();
        }

        public bool PageDown()
        {
            // Returns false when the last full page is already showing, or when all lines fit at
            // once, since the right side is then negative.
            if (FirstLineToDisplay >= TextLines.Count - LinesToDisplay) return false;
            FirstLineToDisplay += LinesToDisplay;
            // Snaps to a page boundary and then clamps so the last page is always full: with 10
            // lines and 4 shown, 0 goes to 4, and 4 goes to 8, which is clamped to 6.
            FirstLineToDisplay = (FirstLineToDisplay / LinesToDisplay) * LinesToDisplay;

            if (FirstLineToDisplay > TextLines.Count - LinesToDisplay) FirstLineToDisplay = TextLines.Count - LinesToDisplay;

            UpdateDisplayedLines();
            return true;
        }
    }
}
