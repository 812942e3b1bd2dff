//The delegate to the report progress function
namespace GooglePlayGames {
    using System;
    /// <summary>
    /// progress is a double; the outcome comes back through callback as a bool.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}

//Delegates on the PlayServices class type
namespace GooglePlayGames.BasicApi {
    /// <summary>
    /// Callback when an invitation is recieved from the server. This callback could happen "out
    /// of the blue" and so the client must be capable of 'accepting' an invitation at any time.
    /// </summary>
    ///
    /// If <code>shouldAutoAccept</code> is true, the invitation is accepted as soon as the callback
    /// returns.  This will default to true depending on the value of the invitation and will be
    /// populated based on various signals.  For example, a turn based game may want to accept all
    /// turn notifications but display UI for game invitations.
    public delegate void InvitationReceivedDelegate(
        GooglePlayGames.BasicApi.Multiplayer.Invitation invitation,
        bool shouldAutoAccept);
}

//Multiplayer namespace delegates
namespace GooglePlayGames.BasicApi.Multiplayer {
    /// <summary>
    /// This callback is invoked when a match is received.  The shouldAutoLaunch will
    /// default to TRUE if the univeral link is associated with the match.
    /// </summary>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
