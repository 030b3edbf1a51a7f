/*
 * Spawns the local player at the level's start tile for a randomly chosen index from 0 to 2. The
 * tile is found by matching each spawn event id, ignoring case, against "start" plus the index.
 * For the match, the prefab is instantiated, the map is hidden, and the player is placed silently
 * before init runs. The inspector's playerIndex is restored afterwards.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class PlayerManager : Singleton<PlayerManager> {
	// a prefab implementing LocalPlayer.cs goes here.
	public GameObject localPlayerPrefab;
	
	LocalPlayer localPlayer;
	
	public int playerIndex;
	
	public void init(){
		int savedPlayerIndex = playerIndex;
		playerIndex = UnityEngine.Random.Range(0,3);
		
		List<TileInstance> spawnEvents = Singleton<LevelManager>.Instance.GetSpawnEvents();
		
		for(int q = 0; q < spawnEvents.Count; q++){
			handleEvent(spawnEvents[q].def.spawnEventId, spawnEvents[q]);
		}
		
		playerIndex = savedPlayerIndex;
	}
	
	void handleEvent(string eventId, TileInstance inst){
		string startEventCheck = "start" + playerIndex;
		
		if(StringUtil.AreEqualIgnoringCase(startEventCheck, eventId)){
			GameObject playerObj = UnityEngine.Object.Instantiate(localPlayerPrefab);
			
			localPlayer = playerObj.GetComponent<LocalPlayer>();
			
			Singleton<LevelManager>.Instance.hideMap();
			
			localPlayer.Place(inst.tilePos, true); //teleport immediately: bSilent = true
			localPlayer.init(playerIndex);
		}
	}
	
}
