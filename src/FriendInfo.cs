/*
 * Status record for a friend: online state and current room name. The setters are protected
 * internal, so only code in the same assembly or subclasses fill UserId, IsOnline and Room, and
 * IsInRoom and ToString are derived from these three on every read.
 */
using System;


/// <summary>
/// Used to store info about a friend's online state and in which room he/she is.
/// </summary>
/// \ingroup publicApi
public class FriendInfo
{
    /// <summary>Name of the friend.</summary>
    /// \ingroup publicApi
    [Obsolete("Use UserId.")]
    public string Name
    {
        get { return this.UserId; }
    }

    /// <summary>UserId of the friend.</summary>
    public string UserId { get; protected internal set; }

    /// <summary>False if the friend is offline or the status was not yet refreshed.</summary>
    /// \ingroup publicApi
    public bool IsOnline { get; protected internal set; }
    
    /// <summary>If the friend is known to be in a room, this is the name of it.</summary>
    public string Room { get; protected internal set; }

    /// <summary>Is true if this user is online and in a room.</summary>
    public bool IsInRoom
    {
        // Needs both conditions, so a room name left over while offline still gives false.
        get { return IsOnline && !String.IsNullOrEmpty(this.Room); }
    }
    
    /// <summary>Returns an informative string for debug purposes. Not to be used for UI.</summary>
    /// <returns>The string representation of an instance.</returns>
    public override string ToString()
    {
        // Gives one of three states, for example "user1\t is: on master" when online without a
        // room, "playing" when in a room, otherwise "offline".
        return string.Format("{0}\t is: {1}", this.UserId, this.IsOnline ? (!this.IsInRoom ? "on master": "playing") : "offline");
    }
}
