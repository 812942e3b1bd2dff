// Stand-in for the Google Play Games SDK's TurnBasedMatch: the type only, nothing calls into it.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	/// <summary>
	/// A turn-based match; only named as a delegate parameter type.
	/// </summary>
	public class TurnBasedMatch
	{
	}
}
