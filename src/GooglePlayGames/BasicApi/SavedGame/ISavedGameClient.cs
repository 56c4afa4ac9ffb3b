namespace GooglePlayGames.BasicApi.SavedGame
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// <c>ISavedGameClient</c> provides access to the platform's Saved Game service.
    /// </summary>
    public interface ISavedGameClient
    {
        /// <summary>
        /// Resolves a conflict by choosing the save with the longest playtime.
        /// Opens the game with filename if it exists or creates a new one.
        /// Conflicts will be handled transparently.
        /// </summary>
        /// <param name="filename">Filename of the saved game to create or open.</param>
        /// <param name="source">Either read from cache or the network.</param>
        /// <param name="resolutionStrategy">Conflict resolution strategy.</param>
        /// <param name="callback">Callback to be notified when the open is finished.</param>
        void OpenWithAutomaticConflictResolution(
            string filename,
            DataSource source,
            ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Opens the game with filename if it exists or creates a new one. If
        /// a conflict is detected the callback will be called to allow the client/game to perform
        /// conflict resolution.
        /// </summary>
        /// <remarks><p>
        /// When invoked to resolve a conflict, the client/game should choose which metadata to
        /// use by invoking the <c>resolver.ChooseMetadata</c> method with the metadata to use.
        /// The client/game may also resolve the conflict immediately by calling <c>CommitUpdate</c>,
        /// or do so at a later time. Note that with this method you cannot change the underlying
        /// file which is being resolved - but rather <c>ChooseMetadata</c> is exclusively for
        /// choosing the better metadata.
        /// </p>
        /// <p>
        /// Note that the conflict callback will ONLY be called when there actually IS a conflict.
        /// Upon invocation of that method <c>OpenWithManualConflictResolution</c> will not have
        /// been called yet.
        /// </p>
        /// </remarks>
        /// <param name="filename">Filename of the saved game to create or open.</param>
        /// <param name="source">Either read from cache or the network.</param>
        /// <param name="prefetchDataOnConflict">If set to <c>true</c> then the data for the
        /// saved games when a conflict is detected will be fetched prior to the callback being
        /// invoked. If false then only the metadata will be fetched.</param>
        /// <param name="conflictCallback">callback to invoke when a conflict occurs</param>
        /// <param name="completedCallback">Callback to notify the caller of the result.</param>
        void OpenWithManualConflictResolution(
            string filename,
            DataSource source,
            bool prefetchDataOnConflict,
            ConflictCallback conflictCallback,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        /// <summary>
        /// Reads the saved gamed binary data from the Saved Game service.
        /// </summary>
        /// <param name="metadata">Metadata.</param>
        /// <param name="completedCallback">Callback to notify the caller.</param>
        void ReadBinaryData(
            ISavedGameMetadata metadata,
            Action<SavedGameRequestStatus, byte[]> completedCallback);

        /// <summary>
        /// Displays the select UI to allow the user to choose a saved game.
        /// </summary>
        /// <param name="uiTitle">If not null sets the displayed title for the UI.</param>
        /// <param name="maxDisplayedSavedGames">Max displayed saved games.</param>
        /// <param name="showCreateSaveUI">If set to <c>true</c> show a UI option to create a
        /// new saved game.</param>
        /// <param name="showDeleteSaveUI">If set to <c>true</c> show a UI option to delete
        /// a saved game.</param>
        /// <param name="callback">Callback to be notified of results.</param>
        void ShowSelectSavedGameUI(
            string uiTitle,
            uint maxDisplayedSavedGames,
            bool showCreateSaveUI,
            bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Commits an update to a saved game. The metadata for a saved game must be opened
        /// via one of the open methods (and completed) before performing this update.
        /// </summary>
        /// <param name="metadata">Metadata for a saved game opened via one of the C open
        /// methods.< /param>
        /// <param name="updateForMetadata">Update for metadata.</param>
        /// <param name="updatedBinaryData">Updated binary data.</param>
        /// <param name="callback">Callback to notify the caller of the results.</param>
        void CommitUpdate(
            ISavedGameMetadata metadata,
            SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Fetchs all saved games. This is useful for clients/games that opt
        /// not to use the select UI and instead provide their own.
        /// </summary>
        /// <param name="source">Either read from cache or the network.</param>
        /// <param name="callback">Callback to invoke when the request is done. If successful
        /// then the meta data for every saved game to which the local player has access will
        /// be provided.</param>
        void FetchAllSavedGames(
            DataSource source,
            Action<SavedGameRequestStatus,
                List<ISavedGameMetadata>> callback);

        /// <summary>
        /// Deletes the specified saved game. The specified metadata should have been
        /// retrieved via a C open method.
        /// </summary>
        /// <param name="metadata">Metadata for the game to delete.</param>
        void Delete(ISavedGameMetadata metadata);
    }
}
