namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Callback invoked when opening a saved game runs into a conflict.
    /// </summary>
    /// <param name="resolver">Resolver used to choose the metadata to keep.</param>
    /// <param name="original">Original metadata.</param>
    /// <param name="originalData">Original data.</param>
    /// <param name="unmerged">Unmerged metadata.</param>
    /// <param name="unmergedData">Unmerged data.</param>
    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original,
        byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData);
}
