/*
 * Shows a purchase prompt: a foreground picture over a looping slideshow of four pictures, all
 * faded in together when the screen opens. Update runs the window fade first, then advances the
 * slideshow on its own timer, then reads the A and B buttons of the controller given at
 * construction. Either button starts a fade-out. When the fade reaches zero, the window at index 0
 * of UISystem.Windows is removed. If A was pressed, a UIShowMarketPlace with the same callback and
 * controller is inserted there; otherwise the callback is told the screen closed. Draw stacks the
 * slides in order with the foreground on top.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace UILibrary
{
    public class UIBuyMe : UIWindow
    {
        private UIPictureWindow Foreground = null;
        private UIPictureWindow Slide1 = null;
        private UIPictureWindow Slide2 = null;
        private UIPictureWindow Slide3 = null;
        private UIPictureWindow Slide4 = null;

        /// <summary>
        /// The only controller whose buttons are read; it is also handed on to the marketplace
        /// window.
        /// </summary>
        private PlayerIndex Controller = PlayerIndex.One;

        /// <summary>
        /// Set by A and read when the fade-out finishes, to choose between opening the marketplace
        /// and reporting that the screen closed.
        /// </summary>
        private bool BuySelected = false;

        /// <summary>
        /// Counts down at twice the rate of TimePassed, so 3.0 holds a slide for 1.5 units of
        /// TimePassed and 1.0 gives a 0.5 unit cross-fade.
        /// </summary>
        private float SlideTimer = 0.0f;

        public UIBuyMe(UIMessageHandler Handler,PlayerIndex ActiveController)
        {
            Callback = Handler;

            Controller = ActiveController;

            Foreground = new UIPictureWindow();
            Foreground.SetUp(119, 61, "BuyMe");
            // Every picture starts transparent so that the fade-in in Update brings them up
            // together.
            Foreground.SetWindowAlpha(0.0f);

            Slide1 = new UIPictureWindow();
            Slide1.SetUp(119, 61, "BuyMe\\Slide1");
            Slide1.SetWindowAlpha(0.0f);

            Slide2 = new UIPictureWindow();
            Slide2.SetUp(119, 61, "BuyMe\\Slide2");
            Slide2.SetWindowAlpha(0.0f);

            Slide3 = new UIPictureWindow();
            Slide3.SetUp(119, 61, "BuyMe\\Slide3");
            Slide3.SetWindowAlpha(0.0f);

            Slide4 = new UIPictureWindow();
            Slide4.SetUp(119, 61, "BuyMe\\Slide4");
            Slide4.SetWindowAlpha(0.0f);

            // Only the first slide is visible at the start; each later one is made visible just
            // before it fades in over the one before it.
            Slide1.SetVisible(true);
            Slide2.SetVisible(false);
            Slide3.SetVisible(false);
            Slide4.SetVisible(false);

            FadingIn = true;
            // The first slide holds for 3.0, the same as each Show step.
            SlideTimer = 3.0f;
        }

        /// <summary>
        /// Each Show step holds a slide until SlideTimer runs out. Each FadeIn step raises the next
        /// slide's alpha over the current one. FadeOut4 fades the last slide away to reveal the
        /// first slide underneath.
        /// </summary>
        private enum Steps
        {
            Show1,
            FadeIn2,
            Show2,
            FadeIn3,
            Show3,
            FadeIn4,
            Show4,
            FadeOut4,
            Restart,
        }

        private Steps CurrentSlideStep = Steps.Show1;

        public override bool Update(float TimePassed)
        {
            if (FadingIn)
            {
                // Fade-in is applied to all five pictures, including hidden slides, so they share
                // the window's alpha.
                FadeTimer += TimePassed * UISystem.FADE_SPEED;
                if (FadeTimer >= 1.0f)
                {
                    FadeTimer = 1.0f;
                    FadingIn = false;
                }

                Foreground.SetWindowAlpha(FadeTimer);
                Slide1.SetWindowAlpha(FadeTimer);
                Slide2.SetWindowAlpha(FadeTimer);
                Slide3.SetWindowAlpha(FadeTimer);
                Slide4.SetWindowAlpha(FadeTimer);
            }
            // Fade-out returns early, so the slideshow and the button checks stop while the screen
            // fades away.
            if (FadingOut)
            {
                FadeTimer -= TimePassed * UISystem.FADE_SPEED;
                if (FadeTimer <= 0.0f)
                {
                    FadeTimer = 0.0f;
                    FadingOut = false;

                    // Removal must come before the insert, so the marketplace takes index 0 in
                    // place of this window.
                    UISystem.Windows.RemoveAt(0);
                    if (BuySelected)
                    {
                        UIShowMarketPlace Market = new UIShowMarketPlace(Callback,Controller);
                        UISystem.Windows.Insert(0, Market);
                    }
                    else
                        Callback(GUID, UIMessages.BuyMeScreenClosed, 0, 0);
                }
            
                Foreground.SetWindowAlpha(FadeTimer);
                Slide1.SetWindowAlpha(FadeTimer);
                Slide2.SetWindowAlpha(FadeTimer);
                Slide3.SetWindowAlpha(FadeTimer);
                Slide4.SetWindowAlpha(FadeTimer);
                
                
                return true;
            }

            // Clamped to exactly zero, so the equality tests in the switch below can fire.
            if (SlideTimer > 0.0f)
            {
                SlideTimer -= TimePassed * 2.0f;
                if (SlideTimer <= 0.0f) SlideTimer = 0.0f;
            }

            switch(CurrentSlideStep)
            {
                case Steps.Show1:
                    if (SlideTimer == 0.0f)
                    {
                        CurrentSlideStep = Steps.FadeIn2;
                        Slide2.SetWindowAlpha(0.0f);
                        Slide2.SetVisible(true);
                        SlideTimer = 1.0f;
                    }
                    break;
                case Steps.Show2:
                    if (SlideTimer == 0.0f)
                    {
                        CurrentSlideStep = Steps.FadeIn3;
                        Slide3.SetWindowAlpha(0.0f);
                        Slide3.SetVisible(true);
                        SlideTimer = 1.0f;
                    }
                    break;
                case Steps.Show3:
                    if (SlideTimer == 0.0f)
                    {
                        CurrentSlideStep = Steps.FadeIn4;
                        Slide4.SetWindowAlpha(0.0f);
                        Slide4.SetVisible(true);
                        SlideTimer = 1.0f;
                    }
                    break;
                case Steps.Show4:
                    if (SlideTimer == 0.0f)
                    {
                        // The first slide is shown again beneath the fourth before the fourth
                        // fades, so there is something to reveal; its alpha is forced to 1 when
                        // FadeOut4 ends.
                        Slide1.SetVisible(true);
                        CurrentSlideStep = Steps.FadeOut4;
                        SlideTimer = 1.0f;
                    }
                    break;
                case Steps.FadeIn2:
                    // Trace: SlideTimer 1.0 gives alpha 0, 0.4 gives 0.6, and 0 gives 1. The
                    // previous slide is hidden only once the new one is fully opaque.
                    Slide2.SetWindowAlpha(1.0f - SlideTimer);
                    if (SlideTimer == 0.0f)
                    {
                        CurrentSlideStep = Steps.Show2;
                        Slide2.SetWindowAlpha(1.0f);
                        Slide1.SetVisible(false);
                        SlideTimer = 3.0f;
                    }
                    break;
                case Steps.FadeIn3:
                    Slide3.SetWindowAlpha(1.0f-SlideTimer);
                    if (SlideTimer == 0.0f)
                    {
                        CurrentSlideStep = Steps.Show3;
                        Slide3.SetWindowAlpha(1.0f);
                        Slide2.SetVisible(false);
                        SlideTimer = 3.0f;
                    }
                    break;
                case Steps.FadeIn4:
                    Slide4.SetWindowAlpha(1.0f-SlideTimer);
                    if (SlideTimer == 0.0f)
                    {
                        CurrentSlideStep = Steps.Show4;
                        Slide4.SetWindowAlpha(1.0f);
                        Slide3.SetVisible(false);
                        SlideTimer = 3.0f;
                    }
                    break;
                case Steps.FadeOut4:
                    // Alpha follows SlideTimer down from 1 to 0, the reverse of the FadeIn steps.
                    Slide4.SetWindowAlpha(SlideTimer);
                    if (SlideTimer == 0.0f)
                    {
                        CurrentSlideStep = Steps.Show1;
                        Slide1.SetWindowAlpha(1.0f);
                        Slide4.SetVisible(false);
                        SlideTimer = 3.0f;
                    }
                    break;
            }

            // B closes the screen without buying.
            if (UISystem.InputSystem.BPressed(Controller))
            {
                FadeTimer = 1.0f;
                FadingOut = true;

                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
            }

            // A is checked after B, so if both are pressed on the same call the purchase path
            // wins.
            if (UISystem.InputSystem.APressed(Controller))
            {
                FadeTimer = 1.0f;
                FadingOut = true;

                UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
                BuySelected = true;
            }

            return true;
        }

        public override void Draw(float TimePassed)
        {
            // Deferred sorting draws sprites in call order, so later slides cover earlier ones and
            // the foreground covers them all.
            UISystem.DrawBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);

            Slide1.Draw(UISystem.DrawBatch);
            Slide2.Draw(UISystem.DrawBatch);
            Slide3.Draw(UISystem.DrawBatch);
            Slide4.Draw(UISystem.DrawBatch);

            Foreground.Draw(UISystem.DrawBatch);

            UISystem.DrawBatch.End();
        }
    }
}
