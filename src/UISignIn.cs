using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace UILibrary
{
    /// <summary>
    /// This class shows the Signin UI and allows the user to sign in
    /// 
    /// Data1:  Gamer Signed In
    /// </summary>
    public class UISignIn : UIWindow
    {
        /// <summary>
        /// The Data1 sent with SignInFinished.
        /// </summary>
        public enum UISignInResults
        {
            NotSignedIn = 0,
            OKSelected = 1
        }

        /// <summary>
        /// Always the first controller until the constructor sets it; Gamer.SignedInGamers is read
        /// with this index once the sign-in screen has been shown.
        /// </summary>
        private PlayerIndex Controller = PlayerIndex.One;
        private bool SignedIn = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Handler">Callback function</param>
        /// <param name="ControllerIndex">Controller index</param>
        public UISignIn(UIMessageHandler Handler, PlayerIndex ControllerIndex)
        {
            Controller = ControllerIndex;
            Callback = Handler;
            SignedIn = false;
        }

        internal override void Draw(SpriteBatch Batch)
        {
        }

        /// <summary>
        /// Update's the window
        /// </summary>
        /// <param name="TimePassed"></param>
        public override bool Update(float TimePassed)
        {
            // Reported through the callback as Data1: 1 when a gamer is signed in on Controller,
            // otherwise 0.
            int SignInResult;

            //Show the sign in screen the first time through
            if (SignedIn == false)
            {
                // If ShowSignIn throws, SignedIn stays false, so the next Update tries to show the
                // screen again.
                try
                {
                    // One profile pane, and local profiles are accepted as well as Xbox LIVE ones.
                    Guide.ShowSignIn(1, false);
                    SignedIn = true;
                    // Keeps the window for one more frame; the result is read on the next Update.
                    return true;
                }
                catch
                {
                }
            }

            //If the signin was called then we can remove the window and return the result
            if (SignedIn == true)
            {
                // Assumes this window is still at index 0 of the window list when it removes
                // itself.
                UISystem.Windows.RemoveAt(0);

                //Check if the gamer signed in or not
                SignInResult = 1;
                // An exception from the gamer lookup counts as not signed in.
                try
                {
                    if (Gamer.SignedInGamers[Controller] == null) SignInResult = 0;
                }
                catch
                {
                    SignInResult = 0;
                }

                // Sent once, after the window has already removed itself.
                Callback(GUID, UIMessages.SignInFinished, SignInResult, 0);
            }

            return false;
        }
    }
}
