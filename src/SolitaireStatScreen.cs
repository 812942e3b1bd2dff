/*
 * Shows wins, losses, win ratio and best time and move lists for one stat period. SetMode maps
 * modes 0, 1 and 2 to time_All, time_Month and time_Day. It moves the tab marker and title to that
 * index, locks that mode's button, and fills every text from the chosen span.
 */
using UnityEngine;
using Buttons2D;
using System.Collections.Generic;

public class SolitaireStatScreen : MonoBehaviour {
	public Transform tabRenderer;
	public List<Transform> tabTargets;
	
	public List<Button2D> menuModeButtons;
	
	public SpriteRenderer titleRenderer;
	public List<Sprite> titleSprites;
	
	public SpriteText winsText;
	public SpriteText lossesText;
	public SpriteText ratioText;
	
	public List<SpriteText> timeTexts;
	public List<SpriteText> movesTexts;
	
	protected int currentMode;
	
	void Start() {
		SetMode(0);
	}
	
	public void SetMode(int mode) {
		currentMode = mode;
		tabRenderer.position = tabTargets[mode].position;
		titleRenderer.sprite = titleSprites[mode];
		
		for(int i = 0; i < menuModeButtons.Count; i++) {
			// Only the shown mode's button is locked, so it can't be clicked again while active.
			menuModeButtons[i].locked = (i == mode);
		}
		
		SolitaireStats stats = SolitaireStats.stats;
		SolitaireStats.TimeSpanStats useTimeSpan = null;
		switch(mode) {
			case 0:
				useTimeSpan = stats.time_All;
				break;
			case 1:
				useTimeSpan = stats.time_Month;
				break;
			case 2:
				useTimeSpan = stats.time_Day;
				break;
		}
		
		winsText.text = useTimeSpan.wins + "";
		lossesText.text = useTimeSpan.losses + "";
		int ratioInt = 0;
		if(useTimeSpan.losses > 0) {
			// Integer percent, truncated: 3 wins and 1 loss give 75, and 1 win and 2 losses give
			// 33. With no losses the ratio is 100 if there are any wins, else 0.
			ratioInt = useTimeSpan.wins * 100 / (useTimeSpan.losses + useTimeSpan.wins);
		}
		else if(useTimeSpan.wins > 0) {
			ratioInt = 100;
		}
		ratioText.text = ratioInt + "%";
		
		for(int i = 0; i < timeTexts.Count; i++) {
			float time = 0f;
			// Slots beyond the stored list, and negative values, show as zero.
			if(i < useTimeSpan.bestTime.Count) {
				time = useTimeSpan.bestTime[i];
			}
			if(time < 0f) {
				time = 0f;
			}
			timeTexts[i].text = GameUtility.TimeString(time, true);
		}
		
		for(int i = 0; i < movesTexts.Count; i++) {
			float moves = 0f;
			if(i < useTimeSpan.bestMoves.Count) {
				moves = useTimeSpan.bestMoves[i];
			}
			if(moves < 0f) {
				moves = 0f;
			}
			movesTexts[i].text = string.Empty + moves;
		}
	}
}
