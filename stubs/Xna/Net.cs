// Stands in for Microsoft XNA Framework 3.1 (Microsoft.Xna.Framework.Net). There is no session
// service: these hold the data a game fills in with the sessions it found.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Net
{
    public class NetworkSession
    {
    }

    public class NetworkSessionProperties
    {
        private int?[] Values = new int?[8];

        public int? this[int index]
        {
            get { return Values[index]; }
            set { Values[index] = value; }
        }
    }

    public class AvailableNetworkSession
    {
        public string HostGamertag { get; set; }
        public int CurrentGamerCount { get; set; }
        public int OpenPublicGamerSlots { get; set; }
        public int OpenPrivateGamerSlots { get; set; }
        public NetworkSessionProperties SessionProperties { get; } = new NetworkSessionProperties();
    }

    public class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>
    {
        public AvailableNetworkSessionCollection(IList<AvailableNetworkSession> sessions)
            : base(sessions)
        {
        }
    }
}
