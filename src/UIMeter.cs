/*
 * Shows a meter made of three HUD images: a background placed at (x, y), with the fill bar and
 * frame added to it as children. The fill level is the fraction Amount, passed to the fill bar's
 * SetClip in the constructor, in SetAmount and again on every Update. Draw opens its own sprite
 * batch pass to draw through the background.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace UILibrary
{
    public class UIMeter : UIWindow
    {
        private UIPictureWindowClipped FillBar = null;
        private UIPictureWindow Background = null;
        private UIPictureWindow Frame = null;
        private float Amount = 0.5f;
        private float BarSize = 0;

        public UIMeter(int x, int y)
        {

            Background = new UIPictureWindow();
            Background.SetUp(x, y, @"HUD\MeterBackground");

            FillBar = new UIPictureWindowClipped();
            FillBar.SetUp(8, 5, @"HUD\MeterFill");
            FillBar.SetClip(Amount, 1);

            Frame = new UIPictureWindow();
            Frame.SetUp(0, 0, @"HUD\MeterFrame");

            Background.AddChild(FillBar);
            Background.AddChild(Frame);

            BarSize = FillBar.DisplayWidth;

            this.AddChild(Background);
        }

        internal void SetAmount(float NewAmount)
        {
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
            // SaveState restores the device state when the batch ends, so state changes made by
            // the batch do not carry into later drawing.
            UISystem.DrawBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            Background.Draw(UISystem.DrawBatch);

            UISystem.DrawBatch.End();
        }
    }
}
