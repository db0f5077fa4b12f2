/*
 * Displays a horizontal bar made of a fill picture that is clipped by the stored fraction Amount,
 * with a frame picture attached to it as a child. The constructor builds the fill and the frame
 * and adds the fill to this window. SetAmount stores a new fraction and applies it straight away.
 * Update applies the fraction again every frame, and Draw renders the fill, with its frame, inside
 * one sprite batch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace UILibrary
{
    public class UIHorizontalSlider : UIWindow
    {
        private UIPictureWindowClipped FillBar = null;
        private UIPictureWindow Frame = null;

        private float Amount = 0.5f;
        private float BarSize = 0;
        private int MarkerY = 0;

        public UIHorizontalSlider(int x, int y)
        {
            FillBar = new UIPictureWindowClipped();
            // The fill is placed 9 pixels above the y the caller passes in.
            FillBar.SetUp(x, y - 7 - 2, @"Options\BarFill");
            // The clip uses Amount as its first value and 1 as its second, so the default of 0.5
            // is applied until SetAmount is called.
            FillBar.SetClip(Amount, 1);
            MarkerY = FillBar.DisplayHeight / 2;

            Frame = new UIPictureWindow();
            Frame.SetUp(-7, -1, @"Options\BarFrame");
            FillBar.AddChild(Frame);

            BarSize = FillBar.DisplayWidth;

            AddChild(FillBar);
        }
        internal void SetAmount(float NewAmount)
        {
            // The caller's value goes to SetClip as given, with no clamping here.
            Amount = NewAmount;
            FillBar.SetClip(Amount, 1);
        }

        private void UpdateBar()
        {
            FillBar.SetClip(Amount, 1);
        }

        public override bool Update(float TimePassed)
        {
            UpdateBar();
            return false;
        }

        public override void Draw(float TimePassed)
        {
            UISystem.DrawBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);

            FillBar.Draw(UISystem.DrawBatch);
            
            UISystem.DrawBatch.End();
        }
    }
}
