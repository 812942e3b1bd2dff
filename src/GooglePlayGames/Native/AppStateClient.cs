namespace GooglePlayGames.Native
{
    using GooglePlayGames.BasicApi;

    /// <summary>
    /// Interface for Android style AppState related operations.
    /// </summary>
    internal interface AppStateClient
    {
        /// <summary>
        /// Results arrive through listener, not a return value.
        /// </summary>
        void LoadState(int slot, OnStateLoadedListener listener);

        void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
    }
}
