// The engine's part: registers scene 0 and the game scene as the Unity scenes hold them,
// then runs one frame a line of standard input and prints the HUD when it changes.
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class Program {
	
	/// <summary>
	/// Maps a trimmed, lower-cased line to the one key reported as released in that frame; "enter"
	/// gives Return, not KeypadEnter, and "click" gives Mouse0, which GetMouseButton(0) also reads.
	/// </summary>
	static Dictionary<string, KeyCode> keyNames = new Dictionary<string, KeyCode>{
		{"up", KeyCode.UpArrow},
		{"down", KeyCode.DownArrow},
		{"left", KeyCode.LeftArrow},
		{"right", KeyCode.RightArrow},
		{"enter", KeyCode.Return},
		{"space", KeyCode.Space},
		{"click", KeyCode.Mouse0},
	};
	
	/// <summary>
	/// Boots, then runs one frame per input line until ReadLine returns null at end of input; the
	/// empty starting value of line makes one frame run before anything is read.
	/// </summary>
	static void Main(){
		Boot();
		
		// The HUD text last printed, so an unchanged HUD prints once; starting at null lets the
		// first non-null HUD print.
		string shown = null;
		string line = "";
		
		while(line != null){
			KeyCode key;
			
			// A line that names no known key, such as an empty one, still advances a frame with no
			// key released.
			if(keyNames.TryGetValue(line.Trim().ToLowerInvariant(), out key)){
				Engine.Frame(key);
			}
			else{
				Engine.Frame();
			}
			
			string hud = Hud();
			// Hud is null until a LocalPlayer is in the loaded scene, so nothing prints during the
			// boot frames.
			if(hud != null && hud != shown){
				Console.WriteLine(hud);
				shown = hud;
			}
			line = Console.ReadLine();
		}
	}
	
	// scene 0, its LoadScene, then the game scene's Start
	public static void Boot(){
		Engine.RegisterScene(0, () => new GameObject("LoadScene").AddComponent<LoadScene>().whichScene = 1);
		Engine.RegisterScene(1, BuildGameScene);
		
		// Only records the request; the scene list is empty, so scene 0 is built at the end of the
		// first frame below.
		Application.LoadLevel(0);
		
		// Frame one builds scene 0; frame two runs LoadScene's Start and, if that requests the
		// next level, builds the game scene at its end; frame three runs the game scene's Start
		// methods.
		for(int q = 0; q < 3; q++){
			Engine.Frame();
		}
	}
	
	// null until the game scene has started
	public static string Hud(){
		GUIManager gui = Singleton<GUIManager>.Instance;
		// Prefabs are out of the scene list, so only a spawned copy of the player prefab is found
		// here.
		LocalPlayer player = UnityEngine.Object.FindObjectOfType<LocalPlayer>();
		
		if(player == null){
			return null;
		}
		
		string screen = "";
		// Layers are listed in this fixed order and tested with activeSelf, so a layer inactive
		// only through its parent is still listed.
		foreach(GameObject layer in new GameObject[]{gui.inGameLayer, gui.blackLayer, gui.gameOverLayer, gui.victoryLayer, gui.cmdReplay}){
			if(layer.activeSelf){
				screen += " " + layer.name;
			}
		}
		// With only InGame active this reads "HUD: <moves> | <food> | <time> | screen: InGame
		// '<subtitle>' | player at <tilePos>", each part the label's current text.
		return "HUD: " + gui.lblMoves.text + " | " + gui.lblFood.text + " | " + gui.lblTime.text
			+ " | screen:" + screen + " '" + gui.gameOverSubtitle.text + "' | player at " + player.tilePos;
	}
	
	/// <summary>
	/// Runs at the end of a frame, and each object joins the scene list as it is constructed, so
	/// all of them exist before the next frame's Start pass, which goes in this creation order.
	/// </summary>
	static void BuildGameScene(){
		new GameObject("Main Camera").AddComponent<Camera>();
		
		AudioController audio = new GameObject("AudioController").AddComponent<AudioController>();
		audio.songList = Clips("theme");
		audio.sfxList = Clips("supplies", "danger", "lose", "footsteps");
		// Two sources on one object, told apart only by these two fields.
		audio.bgmChannel = audio.gameObject.AddComponent<AudioSource>();
		audio.sfxChannel = audio.gameObject.AddComponent<AudioSource>();
		audio.autoplayBGM = "theme";
		
		GUIManager gui = new GameObject("GUIManager").AddComponent<GUIManager>();
		gui.inGameLayer = Child(gui.gameObject, "InGame");
		gui.lblMoves = Child(gui.inGameLayer, "lblMoves").AddComponent<Text>();
		gui.lblFood = Child(gui.inGameLayer, "lblFood").AddComponent<Text>();
		gui.lblTime = Child(gui.inGameLayer, "lblTime").AddComponent<Text>();
		gui.blackLayer = Child(gui.gameObject, "Black");
		gui.gameOverLayer = Child(gui.gameObject, "GameOver");
		gui.gameOverSubtitle = Child(gui.gameOverLayer, "subtitle").AddComponent<Text>();
		gui.victoryLayer = Child(gui.gameObject, "Victory");
		gui.cmdReplay = Child(gui.gameObject, "Replay");
		gui.cmdReplay.AddComponent<ClickToRestart>();
		
		GlyphManager glyphs = new GameObject("GlyphManager").AddComponent<GlyphManager>();
		glyphs.glyphs = new Sprite[]{new Sprite(), new Sprite(), new Sprite(), new Sprite()};
		
		LevelManager level = new GameObject("LevelManager").AddComponent<LevelManager>();
		// Each id is the single character LevelManager matches against level.dat; the order
		// matters, because the FoodMarker step below takes index 5 to be the "S" tile.
		level.tileList = new LevelManager.TileDefinition[]{
			Tile("#", false, null, null),
			Tile(".", true, null, null),
			Tile("0", true, null, "start0"),
			Tile("1", true, null, "start1"),
			Tile("2", true, null, "start2"),
			Tile("S", true, "supplies", null),
			Tile("D", true, "danger", null),
			Tile("E", true, "exit", null),
		};
		// Added before the Prefab loop so that the marker leaves the scene together with its
		// parent, and each instantiated "S" tile gets its own copy.
		Child(level.tileList[5].prefab, "FoodMarker").AddComponent<FoodMarker>();
		foreach(LevelManager.TileDefinition def in level.tileList){
			Engine.Prefab(def.prefab);
		}
		level.playerColors = new Color[]{new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1)};
		
		PlayerManager players = new GameObject("PlayerManager").AddComponent<PlayerManager>();
		// AddComponent does not touch the scene list, so adding LocalPlayer after Prefab keeps it
		// out too; this prefab's LocalPlayer never runs.
		players.localPlayerPrefab = Engine.Prefab(new GameObject("Player"));
		players.localPlayerPrefab.AddComponent<LocalPlayer>();
	}
	
	/// <summary>
	/// Each clip is named after its id, so the audio log lines show the id played.
	/// </summary>
	static AudioController.ClipDefinition[] Clips(params string[] ids){
		List<AudioController.ClipDefinition> list = new List<AudioController.ClipDefinition>();
		
		foreach(string id in ids){
			AudioController.ClipDefinition def = new AudioController.ClipDefinition();
			def.id = id;
			def.clip = new AudioClip();
			def.clip.name = id;
			list.Add(def);
		}
		return list.ToArray();
	}
	
	/// <summary>
	/// The child joins the scene list through its constructor; only Prefab takes it out again.
	/// </summary>
	static GameObject Child(GameObject parent, string name){
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
	
	/// <summary>
	/// The prefab starts in the scene and is taken out by the Prefab loop; passable false makes
	/// TileMap.isPassable report the tile as blocked.
	/// </summary>
	static LevelManager.TileDefinition Tile(string id, bool bPassable, string eventId, string spawnEventId){
		LevelManager.TileDefinition def = new LevelManager.TileDefinition();
		def.id = id;
		def.prefab = new GameObject("tile_" + id);
		def.passable = bPassable;
		def.eventId = eventId;
		def.spawnEventId = spawnEventId;
		return def;
	}
}
