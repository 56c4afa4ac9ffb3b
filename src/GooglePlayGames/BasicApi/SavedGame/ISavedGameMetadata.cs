namespace GooglePlayGames.BasicApi.SavedGame
{
    using System;

    /// <summary>
    /// <c>ISavedGameMetadata</c> provides detailed information about a saved game. This
    /// information can be read without download the saved game data itself.
    /// </summary>
    public interface ISavedGameMetadata
    {
        /// <summary>
        /// Gets a value indicating whether the saved game metadata is open.
        /// </summary>
        /// <value>True if open; otherwise, false.</value>
        bool IsOpen { get; }

        /// <summary>
        /// Gets the filename of the saved game.
        /// </summary>
        /// <value>The filename.</value>
        string Filename { get; }

        /// <summary>
        /// Gets the game developer-provided textual description of this saved game.
        /// </summary>
        /// <value>The description.</value>
        string Description { get; }

        /// <summary>
        /// Gets the URL of the cover image of this saved game.
        /// </summary>
        /// <value>The cover image URL.</value>
        string CoverImageURL { get; }

        /// <summary>
        /// Gets the cumulative time played for the game.
        /// </summary>
        /// <value>The total time played.</value>
        TimeSpan TotalTimePlayed { get; }

        /// <summary>
        /// Gets the last time this file was modified.
        /// </summary>
        /// <value>The last modified timestamp.</value>
        DateTime LastModifiedTimestamp { get; }
    }
}
