// Stand-in for the Google Play Games SDK's OnStateLoadedListener: the type only, nothing calls into it.
namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// Listener for cloud-save state loads; only named as a parameter type of AppStateClient.
	/// </summary>
	public interface OnStateLoadedListener
	{
	}
}
