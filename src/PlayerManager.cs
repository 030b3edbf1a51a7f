using System;
using System.Collections.Generic;

using UnityEngine;

public class PlayerManager : Singleton<PlayerManager> {
	// a prefab implementing LocalPlayer.cs goes here.
	public GameObject localPlayerPrefab;
	
	LocalPlayer localPlayer;
	
	public int playerIndex;
	
	public void init(){
		int saveplayerIndex = playerIndex;
		playerIndex = UnityEngine.Random.Range(0,3);
		
		List<TileInstance> sitems = Singleton<LevelManager>.Instance.GetSpawnEvents();
		
		for(int q = 0; q < sitems.Count; q++){
			handleEvent(sitems[q].def.spawnEventId, sitems[q]);
		}
		
		playerIndex = saveplayerIndex;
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
