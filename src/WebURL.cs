using UnityEngine;

/// <summary>
/// Opens web pages for the scripts that link out (see Act_URL). The scene's instance is set in
/// Awake.
/// </summary>
public class WebURL : MonoBehaviour
{
	public static WebURL instance;

	void Awake()
	{
		instance = this;
	}

	public void OpenURL(string url)
	{
		Application.OpenURL(url);
	}
}
