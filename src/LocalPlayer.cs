/*
 * Defines an integer grid coordinate and the player that walks the tile map. Releasing an arrow
 * key calls move, which rejects off-map or impassable targets. Place then hides the old vision
 * area, shows the new one, moves the sprite and camera and runs the tile's event, after which
 * afterMove spends one move. When a turn's moves run out, nextTurn costs one food and one time
 * unit and can end the game; reaching the exit tile wins. Counters are copied to GUIManager after
 * each change, and init creates the set of collected food tiles that the food event uses.
 */
using System;

using UnityEngine;

[Serializable]
public struct Int2 {
	
	public int x;
	public int y;
	
	public Int2(int setX, int setY){x=setX;y=setY;}
	
	public static Int2 operator+(Int2 lhs, Int2 rhs){
		return new Int2(lhs.x + rhs.x, lhs.y + rhs.y);
	}
	/// <summary>
	/// Multiplies component by component.
	/// </summary>
	public static Int2 operator*(Int2 lhs, Int2 rhs){
		return new Int2(lhs.x * rhs.x, lhs.y * rhs.y);
	}
	
	public static Int2 operator+(Int2 lhs, int rhs){
		return new Int2(lhs.x + rhs, lhs.y + rhs);
	}
	public static Int2 operator*(Int2 lhs, int rhs){
		return new Int2(lhs.x * rhs, lhs.y * rhs);
	}
	
	public override string ToString(){
		return "(" + x + ", " + y + ")";
	}
	
	public override bool Equals(object obj) {
		if(obj == null){
			return false;
		}
		
		if(!(obj is Int2)){
			return false;
		}
		
		Int2 rhs = (Int2)obj;
		return this == rhs;
	}
	
	public static bool operator==(Int2 lhs, Int2 rhs){
		return (lhs.x == rhs.x) &&  (lhs.y == rhs.y);
	}
	
	public static bool operator!=(Int2 lhs, Int2 rhs){
		return !(lhs == rhs);
	}
	
	public override int GetHashCode() {
		// For example, (3, 2) hashes to 2 * 4096 + 3 = 8195; hashes stay distinct while x is
		// between 0 and 4095.
		return y * 4096 + x;
	}
}

/// <summary>
/// Local player.
/// 
/// Controls: arrow keys
/// 
/// </summary>
public class LocalPlayer : MonoBehaviour {

	public Int2 tilePos;
	
	
	public int movesPerTurn = 30;
	public int initialFood = 3;
	public int initialTime = 10;
	public int findFoodAmount = 3;
	
	public int vision = 2;
	
	int movesLeftThisTurn;
	
	int foodLeft;
	int timeLeft;
	
	/// <summary>
	/// When set, winning or losing leaves the player enabled and the GUI in play mode.
	/// </summary>
	public bool debug_ignoreGameOver;
	
	int playerIndex;
	
	public void Update () {
		if(Input.GetKeyUp(KeyCode.UpArrow)){
			move(new Int2(0, -1));
		}
		if(Input.GetKeyUp(KeyCode.DownArrow)){
			move(new Int2(0, 1));
		}
		if(Input.GetKeyUp(KeyCode.LeftArrow)){
			move(new Int2(-1, 0));
		}
		if(Input.GetKeyUp(KeyCode.RightArrow)){
			move(new Int2(1, 0));
		}
		
		// The player's glyph layer is redrawn every frame.
		TileMap map = Singleton<LevelManager>.Instance.GetTileMap();
		
		GlyphLayer layer = map.getGlyphLayer(playerIndex);
		
		layer.Refresh();
	}
	
	string GetFilename(){
		// Uses the literal 0, so every player index loads glyphLayer_0.dat.
		return Application.streamingAssetsPath + "/glyphLayer_" + 0 + ".dat";
	}
	
	GlyphLayer GetGlyphLayer(){
		return Singleton<LevelManager>.Instance.GetTileMap().getGlyphLayer(playerIndex);
	}
	
	public void init(int setPlayerIndex){
		playerIndex = setPlayerIndex;
		
		movesLeftThisTurn = movesPerTurn;
		foodLeft = initialFood;
		timeLeft = initialTime;
		
		visitedFood = new EasySet<Int2>();
		Singleton<GUIManager>.Instance.displayMode = GUIManager.DisplayState.InGame;
		
		refreshGUI();
		
		// Load only starts a coroutine, so this catch sees errors from getting the layer or
		// starting the load, not from reading or parsing the file.
		try {
			GlyphLayer layer = GetGlyphLayer();
			
			string path = GetFilename();
			
			Debug.LogError("glyphs from '" + path + "'");
			layer.Load(path);
		}
		catch(System.Exception e){
			Debug.LogError("error: " + e);
		}
	}
	
	void setVisionAt(Int2 pos, bool bShow){
		TileMap tilemap = Singleton<LevelManager>.Instance.GetTileMap();
		
		if(!tilemap.isValid(pos)){
			Debug.LogError("invalid square to setVisionAt: " + pos + ", value=" + bShow);
			return;
		}
		
		TileMapEntry tme = tilemap.GetTile (pos);
	
		
		if(tme != null){
			
			tme.showTile(bShow);
			
			// The neighbor radius is vision - 1; with the default vision of 2 that is 1.
			TileMapEntry[] nbrs = tme.getAdjacentDistance(vision - 1).ToArray();
				
			foreach(TileMapEntry nbr in nbrs){
				if(nbr != null){
					nbr.showTile(bShow);
				}
			}
		}
		else{
			Debug.LogError("showVisionAt: null tme at " + pos);
		}
	}
	
	public void Place(Int2 dst, bool bSilent=false){
		
		if(!isValidSquare(dst)){
			Debug.LogError("LocalPlayer::Place: bad tile pos: " + dst);
			return;
		}
		
		if(!isPassable(dst)){
			Debug.LogError("NOTE: placed local player on non-passable tile: " + dst);
		}
		
		// Hiding the old area before showing the new one keeps tiles that lie in both areas
		// visible.
		setVisionAt(tilePos, false);
		
		tilePos = dst;
		
		setVisionAt(tilePos, true);
		
		TileUtil.Place (transform, Singleton<LevelManager>.Instance.GetTilePixelCoords(tilePos));
		
		refreshTilePos(tilePos);
		
		TileMapEntry tileEntry = Singleton<LevelManager>.Instance.GetTileMap().GetTile(tilePos);
		
		string eventId = tileEntry.inst.def.eventId;
		
		if(!string.IsNullOrEmpty(eventId)){
			// bSilent suppresses sounds only; the event's effects still apply.
			handleEvent(eventId, tileEntry.inst, bSilent);
		}
		else{
			if(!bSilent){
				playFootsteps();
			}
		}
	}

	
	
	
	const string EVENT_FOOD = "supplies";
	const string EVENT_DANGER = "danger";
	const string EVENT_EXIT = "exit";
	
	EasySet<Int2> visitedFood;
	
	
	
	void handleEvent(string eventId, TileInstance inst, bool bSilent){
		// This local hides the field; the event's own tile position is used.
		Int2 tilePos = inst.tilePos;
		
		if(StringUtil.AreEqualIgnoringCase(eventId, EVENT_FOOD)){
			// Each food tile pays out once: findFoodAmount, 3 by default, is added on the first
			// visit only.
			if(!visitedFood.has(tilePos)){
				Debug.LogError("found food at: " + tilePos);
				
				visitedFood.add(tilePos);
				
				foodLeft += findFoodAmount;
				
				if(!bSilent){
					AudioController.PlaySFX(EVENT_FOOD);
				}
				
				GameObject tileObj = Singleton<LevelManager>.Instance.GetTileMap().GetTile(tilePos).inst.tile;
				
				FoodMarker[] markers = tileObj.GetComponentsInChildren<FoodMarker>();
				
				if(markers != null){
					for(int i = 0; i < markers.Length; i++){
						if(markers[i] != null){
							markers[i].gameObject.SetActive(false);
						}
					}
				}
				
				refreshGUI();
				
			}
			else{
				
				Debug.Log("already visited food at " + tilePos);
				if(!bSilent){
					playFootsteps();
				}
			}
		}
		else if(StringUtil.AreEqualIgnoringCase(eventId, EVENT_DANGER)){
			Debug.LogError("found DANGER at " + tilePos);
			// Setting moves to 0 ends the turn: move calls afterMove next, which drops the count
			// to -1 and runs nextTurn.
			movesLeftThisTurn = 0;
			
			if(!bSilent){
				AudioController.PlaySFX(EVENT_DANGER);
			}
			refreshGUI();
		}
		else if(StringUtil.AreEqualIgnoringCase(eventId, EVENT_EXIT)){
			Debug.LogError("FOUND EXIT AT " + tilePos);
			onWin();
			refreshGUI();
		}
		else{
			Debug.LogError("local player: unhandled eventId: '" + eventId + "'!");
			if(!bSilent){
				playFootsteps();
			}
		}
	}
	
	void playFootsteps(){
		AudioController.PlaySFX("footsteps");
	}
	
	void move(Int2 dpos){
		
		Int2 dst = tilePos + dpos;
		
		if(!isValidSquare(dst)){
			Debug.LogError("move: bad dst: " + dst);
			return;
		}
		
		// A blocked move spends nothing and makes no sound.
		if(!isPassable(dst)){
			return;
		}
		
		Place(dst);
		afterMove();
	}
	
	void afterMove(){
		movesLeftThisTurn--;
		
		// With movesPerTurn at 30, the 30th move brings the count to 0 and starts the next turn.
		if(movesLeftThisTurn < 1){
			nextTurn();
		}
		
		refreshGUI();
	}
	
	void nextTurn(){
		movesLeftThisTurn = movesPerTurn;
		
		timeLeft--;
		foodLeft--;
		
		// Food is checked before time, so when both reach 0 in the same turn the loss is reported
		// as out of supplies. With the defaults, the 3 food run out on the third turn, before the
		// 10 time units.
		if(foodLeft < 1){
			outOfFood();
		}
		else if(timeLeft < 1){
			outOfTime();
		}
	}
	
	void outOfFood(){
		Debug.LogError("GameOver: out of food!");
		Singleton<GUIManager>.Instance.gameOverSubtitleText = "Ran out of Supplies";
		// Only this loss path plays the lose effect.
		AudioController.PlaySFX("lose");
		onGameOver();
	}
	
	void outOfTime(){
		Debug.LogError("Game Over: out of time!");
		Singleton<GUIManager>.Instance.gameOverSubtitleText = "Ran out of Time";
		onGameOver();
	}
	
	void onGameOver(){
		Debug.LogError("GAME OVER!");
		
		if(!debug_ignoreGameOver){
			// Disabling the component stops Update, so arrow keys and glyph refresh halt.
			enabled = false;
			Singleton<GUIManager>.Instance.displayMode = GUIManager.DisplayState.GameOver;
		}
	}
	
	void onWin(){
		Debug.LogError("YOU WIN!");
		
		if(!debug_ignoreGameOver){
			enabled = false;
			Singleton<GUIManager>.Instance.displayMode = GUIManager.DisplayState.Victory;
		}
	}
	
	void refreshGUI(){
		GUIManager gui = Singleton<GUIManager>.Instance;
		
		if(gui != null){
			gui.movesLeft = movesLeftThisTurn;
			gui.foodLeft = foodLeft;
			gui.timeLeft = timeLeft;
			
			gui.TriggerGUIRefresh();
		}
		else{
			Debug.LogError("localplayer::refreshgui: no guimanager found!");
		}
	}
	
	void refreshTilePos(Int2 tile){
		Camera cam = Camera.main;
		
		if(cam == null){
			Debug.LogError("local player: refreshTilePos: failed to get camera!");
			return;
		}
		
		Vector3 prevCameraPos = cam.transform.position;
		
		LevelManager lvl = Singleton<LevelManager>.Instance;
		
		Int2 tileLocation = lvl.GetTilePixelCoords(tile);
		Vector3 playerTilePos = TileUtil.ComputePixelPosition (tileLocation);
		
		// The camera keeps its own depth and centers on the player's tile.
		cam.transform.position = new Vector3(playerTilePos.x, playerTilePos.y, prevCameraPos.z);
	}
	
	bool isPassable(Int2 tile){
		if(!isValidSquare(tile)){return false;}
		return Singleton<LevelManager>.Instance.GetTileMap().isPassable(tile);
	}
	
	bool isValidSquare(Int2 pos){
		return Singleton<LevelManager>.Instance.GetTileMap().isValid(pos);
	}
}
