using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace UILibrary
{
    /// <summary>
    /// This class attempts to show the marketplace
    /// Data1:  Sign in was successful
    /// </summary>
    internal class UIShowMarketPlace : UIWindow
    {
        private PlayerIndex Controller = (PlayerIndex)0;
        private bool Shown = false;
        private bool TrySignIn = false;
        /// <summary>
        /// Once the store has been shown, this window stays for this many seconds before closing.
        /// </summary>
        private float Delay = 0;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Handler">Callback function</param>
        public UIShowMarketPlace(UIMessageHandler Handler, PlayerIndex ControllerIndex)
        {
            Controller = ControllerIndex;
            Callback = Handler;
            Shown = false;
        }

        internal override void Draw(SpriteBatch Batch)
        {
        }

        /// <summary>
        /// OK, the sign-in button, opens the sign-in screen on the next Update. Any other answer
        /// closes this window from index 0 and reports BuyMeScreenClosed.
        /// </summary>
        public void MessageBoxHandler(System.Guid WindowGUID, UIMessages Message, int Data1, int Data2)
        {
            //See if ok was pressed
            if (Message == UIMessages.MB_OK)
            {
                //Sign in wasn't called so focus on that
                TrySignIn = true;
            }
            else
            {
                //Remove sign window
                UISystem.Windows.RemoveAt(0);
                Callback(GUID, UIMessages.BuyMeScreenClosed, 0, 0);
            }
        }

        /// <summary>
        /// Ignores the sign-in result; the next Update checks the profile again anyway.
        /// </summary>
        public void SignInBoxHandler(System.Guid WindowGUID, UIMessages Message, int Data1, int Data2)
        {
        }

        /// <summary>
        /// Update's the window
        /// </summary>
        /// <param name="TimePassed"></param>
        public override bool Update(float TimePassed)
        {
            //Check if sign in is clicked
            if (Delay > 0)
            {
                Delay -= TimePassed;
                // Closes only after the delay, then reports BuyMeScreenClosed.
                if (Delay <= 0)
                {
                    //Remove sign window
                    UISystem.Windows.RemoveAt(0);
                    Callback(GUID, UIMessages.BuyMeScreenClosed, 0, 0);
                }
                return true;
            }

            //If not the first time through we can open the sign in screen
            if (TrySignIn == true)
            {
                TrySignIn = false;
                // Opens above this window; when it closes, the checks below run again on this
                // window's next Update.
                UISignIn SignMeIn = new UISignIn(SignInBoxHandler, Controller);
                UISystem.Windows.Insert(0, SignMeIn);
                return true;
            }
            else
            {
                //Check for valid login
                //See if choosen gamertag is signed in
                SignedInGamer ActiveGamer;
                try
                {
                    ActiveGamer = Gamer.SignedInGamers[Controller];
                    if (ActiveGamer == null)
                    {
                        // Each failed check inserts a box above this window and waits for
                        // MessageBoxHandler; the checks run again after any sign-in.
                        UIMessageBox NotSignedIn = new UIMessageBox(Controller, "Unlock Game", "You must be signed into Xbox LIVE to purchase.", "Sign in", "Cancel", MessageBoxHandler);
                        UISystem.Windows.Insert(0, NotSignedIn);
                        return true;
                    }

                    //Determine if guest
                    if (ActiveGamer.IsGuest == true)
                    {
                        //Back out
                        UIMessageBox Guest = new UIMessageBox(Controller, "Unlock Game", "Guest accounts cannot purchase.", "", "Cancel", MessageBoxHandler);
                        UISystem.Windows.Insert(0, Guest);
                        return true;
                    }

                    //Check if gamertag is signed in
                    if (ActiveGamer.IsSignedInToLive == false)
                    {
                        //Back out
                        UIMessageBox NotSignedInLive = new UIMessageBox(Controller, "Unlock Game", "You must be signed into Xbox LIVE to purchase.", "Sign in", "Cancel", MessageBoxHandler);
                        UISystem.Windows.Insert(0, NotSignedInLive);
                        return true;
                    }

                    //Check gamertag privileges
                    if (ActiveGamer.Privileges.AllowPurchaseContent == false)
                    {
                        //Back out
                        UIMessageBox NoRights = new UIMessageBox(Controller, "Unlock Game", "You must be signed into a Gamertag that is allowed to make purchases.", "Sign in", "Cancel", MessageBoxHandler);
                        UISystem.Windows.Insert(0, NoRights);
                        return true;
                    }
                }
                catch
                {
                    // Any exception from the profile checks shows a box with no sign-in button, so
                    // only Cancel remains and it closes the window.
                    UIMessageBox NotSignedIn = new UIMessageBox(Controller, "Unlock Game", "You must be signed into Xbox LIVE to purchase.", "", "Cancel", MessageBoxHandler);
                    UISystem.Windows.Insert(0, NotSignedIn);
                    return true;
                }

                //Show market place
                try
                {
                    // If this throws, Shown stays false and no delay is set, so nothing closes the
                    // window here.
                    Guide.ShowMarketplace(Controller);
                    Shown = true;
                }
                catch
                {
                }

                if (Shown == true)
                {
                    //Wait for 1 sec
                    Delay = 1.0f;
                }

                // Returns false on the frame the store is requested; from then on the Delay branch
                // keeps returning true until the window closes.
                return false;
            }
        }
    }
}
