//
// Various types used by the saved game player api.
//
namespace GooglePlayGames.BasicApi.SavedGame
{
    using System;

    /// <summary>
    /// Allows for the disambiguation between already cached and networked reads.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Indicates that it is permissible to read from a local cache when reading.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Indicates that it is not permissible to read from a local cache when reading.
        /// </summary>
        ReadNetworkOnly,
    }

    /// <summary>
    /// When used as the return value for various Saved Game UI, this is used to indicate the result
    /// to the player.
    /// </summary>
    public enum SelectUIStatus
    {
        /// <summary>
        /// the player selected a saved game.
        /// </summary>
        SavedGameSelected = 1,

        /// <summary>
        /// The user closed UI without selecting a game.
        /// </summary>
        UserClosedUI,

        /// <summary>
        /// The operation was interrupted by an internal error.
        /// </summary>
        InternalError = -1,

        /// <summary>
        /// The operation timed out.
        /// </summary>
        TimeoutError = -2,

        /// <summary>
        /// The operation failed because the player was not authenticated.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// The operation failed due to a bad request - typically no parameters or incorrect values.
        /// </summary>
        BadInputError = -4,
    }

    /// <summary>
    /// Indicates what conflict resolution strategy is to be provided when opening and rectifying
    /// a snapshot that may have conflicting edits.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// Indicates that the resolution strategy is to take whichever save is from the player who
        /// played the most total minutes.
        /// </summary>
        UseLongestPlaytime,

        /// <summary>
        /// Indicates that the resolution strategy is to take the 'original' given to an open
        /// request. In this case, whichever record was submitted in the "original" will prevail.
        /// This can be useful if you have gathered player approval to overwrite a save before
        /// allowing them to do so.
        /// </summary>
        UseOriginal,

        /// <summary>
        /// Indicates that the resolution strategy is to take the 'unmerged' given to an open
        /// request. In this case, whichever record was submitted in the "unmerged" will prevail.
        /// This would typically not be used without user confirmation.
        /// </summary>
        UseUnmerged,
    }

    /// <summary>
    /// Indicates the result of a saved game request.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        /// <summary>
        /// The save game request succeeded.
        /// </summary>
        Success = 1,

        /// <summary>
        /// The save game request timed out.
        /// </summary>
        TimeoutError = -1,

        /// <summary>
        /// The save game request failed due to an internal error.
        /// </summary>
        InternalError = -2,

        /// <summary>
        /// The save game request was not authorized due to the user not being signed in or failing
        /// authentication.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// The request failed due to an incorrect request - typically an invalid file name.
        /// </summary>
        BadInputError = -4
    }

    /// <summary>
    /// Metadata about Saved Games.
    /// </summary>
    public interface ISavedGameMetadata
    {
        /// <summary>
        /// Indicates whether this instance is open.
        /// </summary>
        /// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
        bool IsOpen { get; }

        /// <summary>
        /// Gets the filename of the represented saved game. You shouldn't assume that the only
        /// characters in this string are those valid for a filename.
        /// </summary>
        /// <value>The filename.</value>
        string Filename { get; }

        /// <summary>
        /// Gets the description of the represented saved game. There are no limitations on the
        /// characters in this string.
        /// </summary>
        /// <value>The description.</value>
        string Description { get; }

        /// <summary>
        /// Gets the cover image URL.  This is generated when the metadata is saved/updated.
        /// </summary>
        /// <value>The cover image URL.</value>
        string CoverImageURL { get; }

        /// <summary>
        /// Gets the total time that the user spent playing the game associated with this save,
        /// at the time this instance was updated.
        /// </summary>
        /// <value>The total time played.</value>
        TimeSpan TotalTimePlayed { get; }

        /// <summary>
        /// Gets the last modifed timestamp of this instance - this represents the time that the
        /// remote game was last updated.
        /// </summary>
        /// <value>The last modified timestamp.</value>
        DateTime LastModifiedTimestamp { get; }
    }
}
