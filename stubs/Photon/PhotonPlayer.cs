// Stand-in for Photon PUN classic's PhotonPlayer (the Photon library is not on this machine).
// SetCustomProperties updates the properties at once (a null value removes the key, as in PUN).
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class PhotonPlayer
{
    public PhotonPlayer(string name)
    {
        NickName = name;
    }

    public string NickName { get; set; }

    public Hashtable CustomProperties { get; } = new Hashtable();

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        foreach (KeyValuePair<object, object> entry in propertiesToSet)
        {
            if (entry.Value == null)
            {
                CustomProperties.Remove(entry.Key);
            }
            else
            {
                CustomProperties[entry.Key] = entry.Value;
            }
        }
    }
}
