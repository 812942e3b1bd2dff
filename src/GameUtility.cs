using UnityEngine;

/// <summary>
/// Helpers shared by the game scripts.
/// </summary>
public static class GameUtility
{
	/// <summary>
	/// Phones are Mobile; desktop players, the editor and web players are PC; anything else is
	/// Unknown.
	/// </summary>
	public static PlatformType GetPlatform()
	{
		switch (Application.platform)
		{
		case RuntimePlatform.IPhonePlayer:
		case RuntimePlatform.Android:
		case RuntimePlatform.WP8Player:
			return PlatformType.Mobile;
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.LinuxPlayer:
		case RuntimePlatform.WindowsEditor:
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.LinuxEditor:
		case RuntimePlatform.WindowsWebPlayer:
		case RuntimePlatform.OSXWebPlayer:
		case RuntimePlatform.WebGLPlayer:
			return PlatformType.PC;
		default:
			return PlatformType.Unknown;
		}
	}

	/// <summary>
	/// Whole seconds as "m:ss", or "mm:ss" with twoDigitMinutes; minutes are not wrapped into
	/// hours, and a negative time shows as 0.
	/// </summary>
	public static string TimeString(float time, bool twoDigitMinutes)
	{
		int totalSeconds = time > 0f ? (int)time : 0;
		int minutes = totalSeconds / 60;
		int seconds = totalSeconds % 60;

		string minuteText = twoDigitMinutes ? minutes.ToString("00") : minutes.ToString();
		return minuteText + ":" + seconds.ToString("00");
	}
}
