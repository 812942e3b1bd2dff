/*
 * Game mode that unlocks achievements on victory and records wins and qualifying losses in the
 * solitaire stats. A win counter kept in PlayerPrefs drives the hat-trick achievement.
 */
using UnityEngine;

public class SolitaireSiegeGameMode : GameStuff.BaseMetaGameMode {
	public float minimumPlayTime;
	
	public DataLinks.DataLinkAchv firstWinAchv;
	public DataLinks.DataLinkAchv hatTrickAchv;
	public DataLinks.DataLinkAchv speedRunAchv;
	public DataLinks.DataLinkAchv lowStepsAchv;
	public DataLinks.DataLinkAchv limitedCompleteAchv;
	public float speedRunTime;
	public int lowStepsCount;
	protected int hatTrickCount;
	
	void Awake() {
		hatTrickCount = PlayerPrefs.GetInt("hattrickcount", 0);
	}
	
	public override void VictoryGameplay() {
		firstWinAchv.Unlock();
		
		// Counts consecutive wins: win, win, loss resets the count to 0. Three wins in a row
		// unlock the achievement, after which the counter stays at 3 and is no longer changed.
		if(hatTrickCount < 3) {
			hatTrickCount ++;
			if(hatTrickCount == 3) {
				hatTrickAchv.Unlock();
			}
			
			PlayerPrefs.SetInt("hattrickcount", hatTrickCount);
			PlayerPrefs.Save();
		}
		
		if(CardGame.CardBaseGame.baseCardGame.gameTime <= speedRunTime) {
			speedRunAchv.Unlock();
		}
		
		if(CardGame.CardBaseGame.baseCardGame.moves <= lowStepsCount) {
			lowStepsAchv.Unlock();
		}
		
		SolitaireStats.stats.SavePlaythrough(true,
			CardGame.CardBaseGame.baseCardGame.gameTime, CardGame.CardBaseGame.baseCardGame.moves);
	}
	
	public override void DefeatedGameplay() {
		float time = CardGame.CardBaseGame.baseCardGame.gameTime;
		// Losses no longer than minimumPlayTime aren't recorded.
		if(time > minimumPlayTime) {
			SolitaireStats.stats.SavePlaythrough(false,
				time, CardGame.CardBaseGame.baseCardGame.moves);
		}
		
		if(hatTrickCount < 3) {
			hatTrickCount = 0;
			PlayerPrefs.SetInt("hattrickcount", hatTrickCount);
			PlayerPrefs.Save();
		}
	}
	
	public override void RestartedGameplay() {
		Application.LoadLevel(Application.loadedLevel);
	}
}
