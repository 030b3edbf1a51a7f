/*
 * Plays short sessions of the game and checks what the player would see. Each test boots the
 * scenes through Program.Boot, moves the player with key releases through Engine.Frame, and then
 * reads the HUD labels, the tiles shown on the map, the captured log and the audio channel. Engine
 * state is static, so the assembly turns off test parallelization. Step skips movement rules by
 * placing the player directly, then lets one frame apply a key.
 */
using System;
using System.IO;

using UnityEngine;
using Xunit;

// the engine state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test boots example's scenes afresh and plays through the stand-in's frame loop
public class GameTests {
	
	/// <summary>
	/// Debug.Log and LogError write to Console, so captured errors carry the "Error: " prefix.
	/// </summary>
	StringWriter log = new StringWriter();
	LocalPlayer player;
	GUIManager gui;
	TileMap map;
	
	public GameTests(){
		Console.SetOut(log);
		// Boot comes before the lookups below, because FindObjectOfType and Singleton.Instance
		// search the scene that Boot builds.
		Program.Boot();
		player = UnityEngine.Object.FindObjectOfType<LocalPlayer>();
		gui = Singleton<GUIManager>.Instance;
		map = Singleton<LevelManager>.Instance.GetTileMap();
	}
	
	// puts the player on a floor tile without a move, then releases a key
	void Step(int x, int y, KeyCode key){
		player.Place(new Int2(x, y), true);
		// Frame clears the released keys once the frame ends, so each call counts as a single
		// press.
		Engine.Frame(key);
	}
	
	void Dangers(int count){
		for(int q = 0; q < count; q++){
			// Moving right from (3,3) reaches a danger, which ends the turn: food 3 to 2 and time
			// 10 to 9.
			Step(3, 3, KeyCode.RightArrow);
		}
	}
	
	bool Shown(int x, int y){
		// A tile counts as shown when its tile GameObject is active.
		return map.GetTile(new Int2(x, y)).inst.tile.activeSelf;
	}
	
	void AssertHud(string moves, string food, string time){
		// Comparing all three labels as one array shows every label when the assert fails.
		Assert.Equal(new string[]{moves, food, time}, new string[]{gui.lblMoves.text, gui.lblFood.text, gui.lblTime.text});
	}
	
	[Fact]
	public void StartSpawnsThePlayerOnAStartTileInTheFog(){
		AssertHud("Moves: 30", "Food: 3", "Time: 10");
		Assert.StartsWith("start", map.GetTile(player.tilePos).inst.def.spawnEventId);
		Assert.True(Shown(player.tilePos.x, player.tilePos.y + 1));
		Assert.False(Shown(10, 6));
	}
	
	[Fact]
	public void MoveCostsAMoveAndTheCameraFollows(){
		Step(1, 2, KeyCode.RightArrow);
		
		Assert.Equal(new Int2(2, 2), player.tilePos);
		AssertHud("Moves: 29", "Food: 3", "Time: 10");
		Assert.Equal(player.transform.position.x, Camera.main.transform.position.x);
		Assert.Equal(player.transform.position.y, Camera.main.transform.position.y);
	}
	
	[Fact]
	public void AfterMovesPerTurnANewTurnStarts(){
		player.Place(new Int2(1, 2), true);
		for(int q = 0; q < 30; q++){
			// Alternating right and left from (1,2) makes all 30 frames moves, so the turn ends,
			// moves refill to 30, and food and time each drop by one.
			Engine.Frame(q % 2 == 0 ? KeyCode.RightArrow : KeyCode.LeftArrow);
		}
		AssertHud("Moves: 30", "Food: 2", "Time: 9");
	}
	
	[Fact]
	public void WallsAndTheMapEdgeBlock(){
		Step(1, 2, KeyCode.LeftArrow);
		Assert.Equal(new Int2(1, 2), player.tilePos);
		
		// Moving right from (11,5) is expected to be blocked, so neither the position nor the move
		// count changes.
		Step(11, 5, KeyCode.RightArrow);
		Assert.Equal(new Int2(11, 5), player.tilePos);
		Assert.Equal("Moves: 30", gui.lblMoves.text);
	}
	
	[Fact]
	public void VisionShowsTheTilesAroundThePlayerOnly(){
		Step(1, 2, KeyCode.DownArrow);
		
		Assert.True(Shown(2, 4));
		Assert.False(Shown(1, 1));
	}
	
	[Fact]
	public void SuppliesFeedOnceAndLoseTheirMarker(){
		GameObject supplies = map.GetTile(new Int2(2, 3)).inst.tile;
		player.Place(new Int2(1, 3), true);
		// Exactly one FoodMarker is under the supplies tile before the step and none after it,
		// while food rises from 3 to 6.
		Assert.Single(supplies.GetComponentsInChildren<FoodMarker>());
		
		Engine.Frame(KeyCode.RightArrow);
		AssertHud("Moves: 29", "Food: 6", "Time: 10");
		Assert.Empty(supplies.GetComponentsInChildren<FoodMarker>());
		
		Engine.Frame(KeyCode.LeftArrow);
		// Stepping off the supplies tile and back on leaves food at 6.
		Engine.Frame(KeyCode.RightArrow);
		Assert.Equal("Food: 6", gui.lblFood.text);
	}
	
	[Fact]
	public void DangerEndsTheTurnAtOnce(){
		Dangers(1);
		AssertHud("Moves: 30", "Food: 2", "Time: 9");
		// Sounds are checked through their "one shot" log line.
		Assert.Contains("one shot 'danger'", log.ToString());
	}
	
	[Fact]
	public void ExitWinsAndThePlayerStopsTakingKeys(){
		Step(10, 2, KeyCode.UpArrow);
		Assert.Equal(GUIManager.DisplayState.Victory, gui.displayMode);
		
		Engine.Frame(KeyCode.DownArrow);
		// After Victory, a Down release leaves the player where Up from (10,2) put it.
		Assert.Equal(new Int2(10, 1), player.tilePos);
	}
	
	[Fact]
	public void RunningOutOfFoodIsGameOver(){
		// Three dangers take food from 3 to 0, and the disabled player component is then skipped
		// by the frame loop.
		Dangers(3);
		Assert.Equal(GUIManager.DisplayState.GameOver, gui.displayMode);
		Assert.Equal("Ran out of Supplies", gui.gameOverSubtitle.text);
		Assert.Contains("one shot 'lose'", log.ToString());
		Assert.False(player.enabled);
	}
	
	[Fact]
	public void RunningOutOfTimeIsGameOver(){
		Step(1, 3, KeyCode.RightArrow);
		Step(2, 5, KeyCode.RightArrow);
		// These three placements gather enough food that, after ten ended turns, food still shows
		// 2 when time reaches 0, so time runs out first.
		Step(10, 5, KeyCode.RightArrow);
		Dangers(10);
		AssertHud("Moves: 30", "Food: 2", "Time: 0");
		Assert.Equal("Ran out of Time", gui.gameOverSubtitle.text);
	}
	
	[Fact]
	public void IgnoringGameOverKeepsPlaying(){
		// With this flag set, the game stays InGame at zero food, and Down still moves the player
		// from (4,3) to (4,4).
		player.debug_ignoreGameOver = true;
		Dangers(3);
		Assert.Equal(GUIManager.DisplayState.InGame, gui.displayMode);
		
		Engine.Frame(KeyCode.DownArrow);
		Assert.Equal(new Int2(4, 4), player.tilePos);
	}
	
	[Fact]
	public void EachScreenShowsItsLayers(){
		Assert.Contains("screen: InGame '", Program.Hud());
		
		gui.displayMode = GUIManager.DisplayState.GameOver;
		// TriggerGUIRefresh follows each change to displayMode, before the Hud text is read.
		gui.TriggerGUIRefresh();
		Assert.Contains("screen: Black GameOver Replay '", Program.Hud());
		
		gui.displayMode = GUIManager.DisplayState.Victory;
		gui.TriggerGUIRefresh();
		Assert.Contains("screen: Black Victory Replay '", Program.Hud());
	}
	
	[Fact]
	public void EnterAfterVictoryRestartsAfresh(){
		Step(10, 2, KeyCode.UpArrow);
		Engine.Frame(KeyCode.Return);
		// Return requests a scene load, which runs at the end of that same frame, and the empty
		// frame lets the new scene's behaviours run Start.
		Engine.Frame();
		
		// The scene load marks the old GUIManager destroyed, so Instance finds the new one.
		Assert.NotEqual(gui, Singleton<GUIManager>.Instance);
		Assert.Equal(GUIManager.DisplayState.InGame, Singleton<GUIManager>.Instance.displayMode);
		Assert.StartsWith("HUD: Moves: 30 | Food: 3 | Time: 10 | screen: InGame", Program.Hud());
	}
	
	[Fact]
	public void AudioAutoplaysAndPlaysEachSfxByNormalizedId(){
		AudioSource bgm = Singleton<AudioController>.Instance.bgmChannel;
		Assert.True(bgm.isPlaying);
		
		// Ids are trimmed and lower-cased, so " Theme " matches the playing 'theme' and nothing
		// restarts.
		AudioController.PlayBGM(" Theme ");
		Assert.Contains("alreadying playing BGM: 'theme', no change.", log.ToString());
		
		Step(1, 3, KeyCode.RightArrow);
		Engine.Frame(KeyCode.LeftArrow);
		Assert.Contains("one shot 'supplies'", log.ToString());
		Assert.Contains("one shot 'footsteps'", log.ToString());
		
		AudioController.StopBGM();
		Assert.False(bgm.isPlaying);
	}
	
	[Fact]
	public void UnknownAudioIdsAreErrorsAndPlayNothing(){
		AudioController.PlaySFX("Thunder");
		AudioController.PlayBGM("Thunder");
		
		Assert.Contains("Error: missing SFX: 'thunder'!", log.ToString());
		Assert.Contains("Error: BGM not found: 'thunder'!", log.ToString());
		// An unknown id logs an error and plays no sound at all.
		Assert.DoesNotContain("one shot", log.ToString());
		Assert.False(Singleton<AudioController>.Instance.bgmChannel.isPlaying);
	}
	
	[Fact]
	public void GlyphLayerShowsTheLoadedFilesSprites(){
		// One frame runs Start and Update before the renderers are collected.
		Engine.Frame();
		
		SpriteRenderer[] shown = Singleton<LevelManager>.Instance.gameObject.GetComponentsInChildren<SpriteRenderer>();
		Assert.Equal(Singleton<GlyphManager>.Instance.glyphs, Array.ConvertAll(shown, rend => rend.sprite));
	}
	
	[Fact]
	public void GlyphLayerSavesWhatLoadReadsBack(){
		GlyphLayer layer = map.getGlyphLayer(0);
		string path = Path.GetTempFileName();
		
		layer.write(new Int2(4, 2), 3, true);
		layer.write(new Int2(12, 0), 3, true);
		// Writing and reading (12,0), which lies off the layer, logs "invalid tile", and the read
		// gives -1.
		Assert.Equal(-1, layer.read(new Int2(12, 0)));
		Assert.Contains("Error: invalid tile: (12, 0)", log.ToString());
		
		layer.Save(path);
		layer.write(new Int2(4, 2), 1, true);
		// Load must bring back the saved 3 in place of the later 1.
		layer.Load(path);
		Engine.Frame();
		Assert.Equal(3, layer.read(new Int2(4, 2)));
	}
	
	[Fact]
	public void GlyphLayerTurnsBadEntriesToNoneAndLogsAMissingFile(){
		GlyphLayer layer = map.getGlyphLayer(0);
		string path = Path.GetTempFileName();
		// The unparsable 'x' is expected to be logged at (1, 0) and to read -1 like (0, 0), while
		// 2 lands at (2, 0).
		File.WriteAllText(path, "12,8\n7,x,2");
		layer.write(new Int2(0, 0), 1, true);
		layer.write(new Int2(1, 0), 1, true);
		
		layer.Load(path);
		// Loading a file that does not exist only logs an error, and the values from the first
		// Load stay.
		layer.Load(path + ".missing");
		Engine.Frame();
		
		Assert.Equal(new int[]{-1, -1, 2}, new int[]{layer.read(new Int2(0, 0)), layer.read(new Int2(1, 0)), layer.read(new Int2(2, 0))});
		Assert.Contains("Error: failed to parse: 'x' @ (1, 0)", log.ToString());
		Assert.Contains("Error: error loading glyphlayer map from '" + path + ".missing'", log.ToString());
	}
}
