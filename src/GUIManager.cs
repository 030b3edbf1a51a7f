/*
 * Shows either the in-game counters or a game-over or victory screen, driven by public fields that
 * other scripts set. RefreshGUI runs every frame from Update and on demand through
 * TriggerGUIRefresh. Each run rewrites the labels, hides every layer, then enables only the layers
 * for displayMode.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GUIManager : Singleton<GUIManager> {
	
	public enum DisplayState {
		InGame,
		GameOver,
		Victory,
	}
	
	[Header("In Game GUI")]
	public GameObject inGameLayer;
	public Text lblMoves;
	public Text lblFood;
	public Text lblTime;
	
	/// <summary>
	/// Filled in by LocalPlayer.refreshGUI and not saved with the scene.
	/// </summary>
	[NonSerialized] public int movesLeft;
	[NonSerialized] public int foodLeft;
	[NonSerialized] public int timeLeft;
	
	[Header("Victory/Defeat")]
	public GameObject blackLayer;
	public GameObject gameOverLayer;
	public Text gameOverSubtitle;
	[NonSerialized]public string gameOverSubtitleText;
	
	public GameObject victoryLayer;
	
	public GameObject cmdReplay;
	
	[NonSerialized] public DisplayState displayMode;
	
	public void TriggerGUIRefresh(){
		RefreshGUI();
	}
	
	public void Update(){
		RefreshGUI();
	}
	
	void RefreshGUI(){
		
		if(lblMoves != null){
			lblMoves.text = "Moves: " + movesLeft;
		}
		
		if(lblFood != null){
			lblFood.text = "Food: " + foodLeft;
		}
		
		if(lblTime != null){
			lblTime.text = "Time: " + timeLeft;
		}
		
		gameOverSubtitle.text = gameOverSubtitleText;
		
		// Everything is hidden first so a layer left on by an earlier state cannot stay visible.
		inGameLayer.SetActive(false);
		blackLayer.SetActive(false);
		gameOverLayer.SetActive(false);
		victoryLayer.SetActive(false);
		
		// The replay button shows on both end screens but not during play.
		cmdReplay.SetActive(displayMode != DisplayState.InGame);
		
		switch(displayMode){
		case DisplayState.InGame:
			inGameLayer.SetActive(true);
			break;
		case DisplayState.GameOver:
			blackLayer.SetActive(true);
			gameOverLayer.SetActive(true);
			break;
		case DisplayState.Victory:
			blackLayer.SetActive(true);
			victoryLayer.SetActive(true);
			break;
		default:
			Debug.LogError("unhandled display state in guimanager: " + displayMode);
			break;
		}
	}
}
