// Stands in for Microsoft XNA Framework 3.1 (Microsoft.Xna.Framework.GamerServices): the console's
// sign-in, Guide and marketplace. There is no console service. The game is a trial and the
// marketplace answers unpaid: only a test's own call may change IsTrialMode. Sign-in signs a local
// profile (not Xbox LIVE, not a guest) into the lowest connected pad that has none; the storage
// selector completes at once with a device on a real folder.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum GamerPrivilegeSetting
    {
        Blocked,
        Everyone
    }

    public class GamerPrivileges
    {
        public bool AllowOnlineSessions { get; internal set; } = true;
        public bool AllowPurchaseContent { get; internal set; } = true;
        public GamerPrivilegeSetting AllowCommunication { get; internal set; } = GamerPrivilegeSetting.Everyone;
    }

    public class GamerProfile
    {
        public Texture2D GamerPicture { get; }
    }

    public abstract class Gamer
    {
        private static SignedInGamerCollection Gamers = new SignedInGamerCollection();

        public string Gamertag { get; internal set; }

        public static SignedInGamerCollection SignedInGamers
        {
            get { return Gamers; }
        }
    }

    public class SignedInGamer : Gamer
    {
        public static event EventHandler<SignedInEventArgs> SignedIn;
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        public PlayerIndex PlayerIndex { get; internal set; }
        public bool IsSignedInToLive { get; internal set; }
        public bool IsGuest { get; internal set; }
        public GamerPrivileges Privileges { get; internal set; } = new GamerPrivileges();

        public GamerProfile GetProfile()
        {
            return new GamerProfile();
        }

        internal static void RaiseSignedIn(SignedInGamer gamer)
        {
            if (SignedIn != null)
                SignedIn(null, new SignedInEventArgs(gamer));
        }
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; private set; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedOutEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; private set; }
    }

    public class SignedInGamerCollection
    {
        internal SignedInGamer[] Pads = new SignedInGamer[4];

        /// <summary>
        /// Null where no one is signed in on that pad.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return Pads[(int)index]; }
        }
    }

    public class GuideAlreadyVisibleException : Exception
    {
    }

    public static class Guide
    {
        public static bool IsTrialMode { get; internal set; } = true;

        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            for (PlayerIndex Pad = PlayerIndex.One; Pad <= PlayerIndex.Four; Pad++)
            {
                if (GamePad.GetState(Pad).IsConnected && Gamer.SignedInGamers[Pad] == null)
                {
                    SignedInGamer Profile = new SignedInGamer();
                    Profile.Gamertag = "Gamer" + Pad;
                    Profile.PlayerIndex = Pad;
                    Gamer.SignedInGamers.Pads[(int)Pad] = Profile;
                    SignedInGamer.RaiseSignedIn(Profile);
                    return;
                }
            }
        }

        /// <summary>
        /// Sends nothing: there is no message service.
        /// </summary>
        public static void ShowComposeMessage(PlayerIndex player, string text, IEnumerable<Gamer> recipients)
        {
        }

        /// <summary>
        /// Buys nothing: the game stays a trial.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            StorageDeviceResult Result = new StorageDeviceResult(state);
            callback(Result);
            return Result;
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return BeginShowStorageDeviceSelector(callback, state);
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((StorageDeviceResult)result).Device;
        }

        /// <summary>
        /// The selector's answer: the one storage device, chosen at once.
        /// </summary>
        private class StorageDeviceResult : IAsyncResult
        {
            internal StorageDevice Device = new StorageDevice();

            internal StorageDeviceResult(object state)
            {
                AsyncState = state;
            }

            public object AsyncState { get; private set; }
            public System.Threading.WaitHandle AsyncWaitHandle { get { return null; } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }
}
