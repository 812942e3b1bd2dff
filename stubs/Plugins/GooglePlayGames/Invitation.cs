// Stand-in for the Google Play Games SDK's Invitation: the type only, nothing calls into it.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	/// <summary>
	/// A multiplayer invitation; only named as a delegate parameter type.
	/// </summary>
	public class Invitation
	{
	}
}
