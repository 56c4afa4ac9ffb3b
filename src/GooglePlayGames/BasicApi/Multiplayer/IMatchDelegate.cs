namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Delegate dealing with match events. This will be called whenever a match is
    /// being initiated for this client.
    /// </summary>
    /// <param name="match">Match.</param>
    /// <param name="shouldAutoLaunch">If set to <c>true</c> should automatically launch the 
    /// game for this match.</param> 
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
