using UnityEngine;

/// <summary>
/// Sample meta mode keeping a level index and a high score in memory only.
/// </summary>
public class ExampleGameMode : GameStuff.BaseMetaGameMode {
	protected override void OnStartGameMode() {
		levelIndex = 0;
	}
	
	//how deep into the mode are we, what index?
	public override int GetMetaProgressIndex() {
		// Zero-based like every mode's progress; the HUD adds one, so the first level reads as 1.
		return levelIndex;
	}
	
	//what's the high score?
	public override int GetHighScore() {
		return highScore;
	}
	
	//what happens when we win?
	public override void VictoryGameplay() {
		if(GameStuff.BaseGame.baseGame.score > highScore) {
			highScore = GameStuff.BaseGame.baseGame.score;
		}
	}
	
	//what happens when we quit through a menu UI
	public override void QuitGameplay() {
		ExitGameMode();
	}
	
	//what happens when we move to the next game level
	public override void NextGameplay() {
		// Advances the index and reloads the starting scene for the next level.
		levelIndex ++;
		Application.LoadLevel(startingModeScene);
	}
	
	//example values
	protected int levelIndex;
	protected int highScore;
}
