namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// <c>IConflictResolver</c> is implemented by a client/game for manual conflict resolution.
    /// When <ref>ISavedGameClient.OpenWithManualConflictResolution</ref> is used, your
    /// callback will be invoked on conflict to provide this object to the client/game.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Chooses the meta data to use when resolving the conflict. The client/game need
        /// only call this once, but if it were to be called repeatedly the last invocation
        /// will take precedence.
        /// </summary>
        /// <param name="chosenMetadata">Chosen meta data.</param>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }
}
