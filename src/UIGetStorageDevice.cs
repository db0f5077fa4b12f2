/*
 * Asks the player to pick a storage device through the guide and hands the result to a
 * UIDeviceMessage handler. The window sits in UISystem.Windows. For a per-controller request, each
 * Update first needs a signed-in gamer on that controller, and inserts a sign-in prompt at index 0
 * when there is none. Once that check passes, Update starts the guide's asynchronous selector a
 * single time, and FinishedSetStorageDevice later removes the window at index 0 and calls the
 * handler.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace UILibrary
{
    public class UIGetStorageDevice : UIWindow
    {
        /// <summary>
        /// Read only for per-controller requests: the sign-in lookup, the prompt, the sign-in
        /// window and the selector all use it.
        /// </summary>
        PlayerIndex Controller = 0;

        StorageDevice Device = null;
        /// <summary>
        /// Set once BeginShowStorageDeviceSelector returns without throwing, so later Update calls
        /// do not start a second selector.
        /// </summary>
        bool GuideIsOpen = false;
        UIDeviceMessage DeviceCallback;
        /// <summary>
        /// True when built without a controller; Update then skips the sign-in check and calls the
        /// selector overload that takes no controller.
        /// </summary>
        private bool Global = false;

        public UIGetStorageDevice(UIDeviceMessage Handler, PlayerIndex ControllerIndex)
        {
            Controller = ControllerIndex;

            DeviceCallback = Handler;
            Global = false;
        }

        public UIGetStorageDevice(UIDeviceMessage Handler)
        {
            DeviceCallback = Handler;
            Global = true;
        }

        internal override void Draw(SpriteBatch Batch)
        {
        }

        public void FinishedSetStorageDevice(IAsyncResult result)
        {
            // The returned device may be null; both branches remove the window at index 0 and pass
            // the value on unchanged.
            Device = Guide.EndShowStorageDeviceSelector(result);

            if (Device != null)
            {
                UISystem.Windows.RemoveAt(0);
                DeviceCallback(Device);
            }
            else
            {
                UISystem.Windows.RemoveAt(0);
                DeviceCallback(Device);
            }
        }

        public void SignInHandler(Guid WindowGUID, UIMessages Message, int Data1, int Data2)
        {
        }

        public void SignInMessageBoxHandler(Guid WindowGUID, UIMessages Message, int Data1, int Data2)
        {
            // Choosing the first button inserts a sign-in window ahead of this one; any other
            // message removes the window at index 0 and sends null to the handler.
            if (Message == UIMessages.MB_OK)
            {
                UISignIn win = new UISignIn(SignInHandler, Controller);
                UISystem.Windows.Insert(0, win);
            }
            else
            {
                UISystem.Windows.RemoveAt(0);
                DeviceCallback(null);
            }
        }

        public override bool Update(float TimePassed)
        {
            if (!Global)
            {
                try
                {
                    // A null entry and any exception from the lookup lead to the same sign-in
                    // prompt.
                    SignedInGamer gamer = Gamer.SignedInGamers[Controller];
                    if (gamer == null)
                    {
                        UIMessageBox MsgBox = new UIMessageBox(Controller, "Sign In Required", "You need to be signed into a Gamertag to save your data.", "Sign In", "Don't Save", SignInMessageBoxHandler);
                        UISystem.Windows.Insert(0, MsgBox);
                        // The selector waits until the prompt has closed and this window runs again.
                        return false;
                    }
                }
                catch
                {
                    UIMessageBox MsgBox = new UIMessageBox(Controller, "Sign In Required", "You need to be signed into a Gamertag to save your data.", "Sign In", "Don't Save", SignInMessageBoxHandler);
                    UISystem.Windows.Insert(0, MsgBox);
                    return false;
                }
            }

            // If starting the selector throws, the exception is swallowed and GuideIsOpen stays
            // false, so the next Update tries again.
            if (GuideIsOpen == false)
            {
                try
                {
                    if (Global)
                        Guide.BeginShowStorageDeviceSelector(new AsyncCallback(FinishedSetStorageDevice), "");
                    else
                        Guide.BeginShowStorageDeviceSelector(Controller, new AsyncCallback(FinishedSetStorageDevice), "");

                    GuideIsOpen = true;
                }
                catch
                {
                }
            }

            
            return false;
        }
    }

}
