/*
 * Declares a callback that receives an integer and a LevelButton.
 */
namespace GameLevels
{
	public delegate void LevelButtonInitDelegate (int i, LevelButton button);
}
