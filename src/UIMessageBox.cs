/*
 * Shows a modal confirmation box centred on a 1280x720 screen, with a title, a wrapped message and
 * up to two button prompts, and reports the player's choice through the handler. Create builds the
 * frame and sizes it to the text. Update fades the box in and watches for A (accept) or B (cancel)
 * on one controller or on any of them. When the fade-out reaches zero, Update removes the first
 * entry of UISystem.Windows and then calls the handler with MB_OK or MB_Cancel. Draw renders the
 * frame inside its own sprite batch.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;

namespace UILibrary
{
    /// <summary>
    /// Note that this message box will always be above all other "windows", regardless
    /// due to its "topmost" status. Plsease make sure to only use them when you suspend
    /// other input and logic.
    /// </summary>
    public class UIMessageBox : UIWindow
    {
        private UIGridFrameWindow Background = null;
        private UITextLabel TitleWindow = null;
        private UITextBox MessageWindow = null;
        private UIPictureWindow AButton = null;
        private UIPictureWindow BButton = null;
        /// <summary>
        /// True for the constructor that takes no controller. In that case input from every pad
        /// counts, and Controller keeps its default PlayerIndex.One, which is the index the handler
        /// receives.
        /// </summary>
        private bool AnyController = true;
        private PlayerIndex Controller = PlayerIndex.One;
        /// <summary>
        /// Set by whichever button block in Update runs last, and read only when the fade-out
        /// finishes, to choose between MB_Cancel and MB_OK.
        /// </summary>
        private bool Canceled = false;

        public UIMessageBox(string Title, string Message, string ButtonAText, string ButtonBText, UIMessageHandler Handler)
        {
            AnyController = true;
            Create(Title, Message, ButtonAText, ButtonBText);
            Callback = Handler;
        }

        public UIMessageBox(PlayerIndex ForController, string Title, string Message, string ButtonAText, string ButtonBText, UIMessageHandler Handler)
        {
            AnyController = false;
            Controller = ForController;
            Create(Title, Message, ButtonAText, ButtonBText);
            Callback = Handler;
        }

        /// <summary>
        /// Lays the box out twice. The first 800x400 frame gives the text box and buttons a parent
        /// to measure against. The height is then recomputed from the wrapped line count, and the
        /// frame is rebuilt and re-centred.
        /// </summary>
        private void Create(string Title, string Message, string ButtonAText, string ButtonBText)
        {
            Background = new UIGridFrameWindow();
            int TempX = 0, TempY = 0;
            int TempWidth = 800, TempHeight = 400;
            TempX = (1280 - TempWidth) / 2;
            TempY = (720 - TempHeight) / 2;
            Background.CreateNoTitle(TempX, TempY, TempWidth, TempHeight, @"MessageBoxes\Grid");

            TitleWindow = new UITextLabel();
            TitleWindow.SetUp(400, 10, Title, Fonts.MessageBox, Color.Yellow);
            TitleWindow.Centered = UITextLabel.Center.LeftRight;
            Background.AddChild(TitleWindow);

            MessageWindow = new UITextBox();
            MessageWindow.Setup(20, 55, 0, 0, 760, Message, Fonts.MessageBox, Color.Orange, 5, "");
            MessageWindow.CenterLinesAcross = true;
            Background.AddChild(MessageWindow);

            AButton = new UIPictureWindow();
            BButton = new UIPictureWindow();
            AButton.SetUp(220, Background.Height - 45, @"MessageBoxes\Button32A");
            AButton.SetCaption(ButtonAText, UIPictureWindow.CaptionTypes.Right, Fonts.MessageBox, Color.Green);
            // Right-aligns the B prompt by subtracting the caption width plus the icon and margins
            // from the frame width, so a longer caption pushes the icon further left.
            BButton.SetUp(Background.Width - 20 - UISystem.GetTextLength(Fonts.MessageBox, ButtonBText) - 20 - 5, Background.Height - 45, @"MessageBoxes\Button32B");
            BButton.SetCaption(ButtonBText, UIPictureWindow.CaptionTypes.Right, Fonts.MessageBox, Color.Red);
            Background.AddChild(AButton);
            Background.AddChild(BButton);

            // Example: with a 30-pixel font and 3 wrapped lines this is 75 + 90 + 20 = 185, plus
            // 55 when either button has a caption, giving 240 and a top edge of (720 - 240) / 2 =
            // 240. The captions must already be set above for HasCaption to give the right answer.
            int TempHeight2 = 75 + (UISystem.GetFontHeight(Fonts.MessageBox) * MessageWindow.GetNumberOfTextLines()) + 20;
            if((AButton.HasCaption() == true) || (BButton.HasCaption() == true))
                TempHeight2 +=  55;
            // Recenter the box
            TempX = (1280 - TempWidth) / 2;
            TempY = (720 - TempHeight2) / 2;
            Background.CreateNoTitle(TempX, TempY, TempWidth, TempHeight2, @"MessageBoxes\Grid");

            // The buttons are placed again against the new height, 55 pixels above the bottom
            // edge.
            AButton.SetUp(20, TempHeight2 - 55, @"MessageBoxes\Button32A");
            AButton.SetCaption(ButtonAText, UIPictureWindow.CaptionTypes.Right, Fonts.MessageBox, Color.LightGreen);
            BButton.SetUp(Background.Width - 30 - UISystem.GetTextLength(Fonts.MessageBox, ButtonBText) - 20 - 5, Background.Height - 55, @"MessageBoxes\Button32B");
            BButton.SetCaption(ButtonBText, UIPictureWindow.CaptionTypes.Right, Fonts.MessageBox, Color.Red);

            // A prompt without a caption is hidden, and in the any-controller branch of Update its
            // button press is ignored as well.
            if (AButton.HasCaption() == false)
                AButton.SetVisible(false);
            if (BButton.HasCaption() == false)
                BButton.SetVisible(false);

            // Preset the text as faded away, to fade back in 
            FadingIn = true;
            FadingOut = false;
            // Starting at zero alpha with FadingIn set makes Update raise the alpha to 1 over the
            // following frames.
            FadeTimer = 0.0f;
            Canceled = false;
            Background.SetWindowAlpha(0.0f);
            DimBefore = true;
        }

        /// <summary>
        /// The handler is only called when the fade-out ends, so replacing it before then sends the
        /// result to the new handler.
        /// </summary>
        public void SetMessageHandler(UIMessageHandler Handler)
        {
            Callback = Handler;
        }

        public override bool Update(float TimePassed)
        {
            if (FadingIn)
            {
                // Alpha rises by TimePassed * FADE_SPEED each frame and is clamped at 1. Input is
                // still read while the box is fading in.
                FadeTimer += TimePassed * UISystem.FADE_SPEED;
                if (FadeTimer >= 1.0f)
                {
                    FadeTimer = 1.0f;
                    FadingIn = false;
                }
                Background.SetWindowAlpha(FadeTimer);
            }

            // While fading out, Update returns before reading any input, so the choice cannot
            // change once it has been made.
            if (FadingOut)
            {
                FadeTimer -= TimePassed * UISystem.FADE_SPEED;
                if (FadeTimer <= 0)
                {
                    FadeTimer = 0.0f;
                    FadingOut = false;
                    // Removes index 0 of the window list, relying on this box being the first
                    // entry. This happens before the handler runs, so the handler sees the list
                    // without the box.
                    UISystem.Windows.RemoveAt(0);// Remove us from the windows!

                    // Handler
                    if (Canceled == true)
                        Callback(GUID, UIMessages.MB_Cancel, (int)Controller, 0);
                    else
                        Callback(GUID, UIMessages.MB_OK, (int)Controller, 0);
                }
                Background.SetWindowAlpha(FadeTimer);

                return true;
            }

            if (AnyController == true)
            {
                // If A and B are both pressed in the same frame, the B block runs second and the
                // box ends as canceled.
                if (UISystem.InputSystem.HasABeenPressedOnAnyController() == true && AButton.HasCaption())
                {
                    Canceled = false;
                    // Resetting the timer to 1 starts the fade-out from full opacity, even if the
                    // fade-in had not finished.
                    FadeTimer = 1.0f;
                    FadingOut = true;
                    UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
                }

                if (UISystem.InputSystem.HasBBeenPressedOnAnyController() == true && BButton.HasCaption())
                {
                    Canceled = true;
                    FadeTimer = 1.0f;
                    FadingOut = true;
                    UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
                }
            }
            else
            {
                if ((UISystem.InputSystem.APressed(Controller) == true) && (AButton.HasCaption() == true))
                {
                    Canceled = false;
                    FadeTimer = 1.0f;
                    FadingOut = true;
                    UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
                }
                if (UISystem.InputSystem.BPressed(Controller) == true)
                {
                    Canceled = true;
                    FadeTimer = 1.0f;
                    FadingOut = true;
                    UISystem.SoundSystem.PlaySound((int)Sounds.ButtonClick);
                }
            }

            base.Update(TimePassed);

            return true;
        }

        public override void Draw(float TimePassed)
        {
            // Uses its own Begin/End pair with alpha blending so the window alpha set during fades
            // is visible. SaveState restores the device state for whatever is drawn afterwards.
            UISystem.DrawBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            Background.Draw(UISystem.DrawBatch);
            UISystem.DrawBatch.End();
        }
    }
}
