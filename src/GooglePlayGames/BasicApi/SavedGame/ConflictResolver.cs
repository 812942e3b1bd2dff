namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Resolves Conflict during save game opening.
    /// </summary>
    public delegate void ConflictCallback(IConflictResolver resolver,
        ISavedGameMetadata original, byte[] originalData,
        ISavedGameMetadata unmerged, byte[] unmergedData);

    /// <summary>
    /// Used to resolve conflicts between sets of unmerged saved game data.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Called in cases where we need to resolve multiple versions of saved game metadata.
        /// </summary>
        /// <param name="chosenMetadata">The metadata chosen to resolve the conflict.</param>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }
}
