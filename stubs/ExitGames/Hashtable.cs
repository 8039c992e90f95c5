// Stand-in for Photon's ExitGames.Client.Photon.Hashtable (the Photon library is not on this
// machine): a Dictionary<object, object> whose indexer returns null for a missing key, as PUN's.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                object value;
                TryGetValue(key, out value);
                return value;
            }
            set
            {
                base[key] = value;
            }
        }
    }
}
