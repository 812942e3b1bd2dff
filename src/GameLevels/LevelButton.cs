namespace GameLevels
{
	/// <summary>
	/// A button standing for one level; LevelButtonInitDelegate sets it up. It responds like any
	/// Button2DResponse and adds nothing of its own.
	/// </summary>
	public class LevelButton : Buttons2D.Button2DResponse
	{
	}
}
