/*
 * Builds the tile grid when the scene starts. Each tileList definition is keyed by its id, and
 * each character of level.dat picks one. A copy of that definition's prefab is placed under this
 * object, and its TileInstance goes into a TileMapEntry at the row-major index. Tiles with a spawn
 * event id are collected, one glyph layer is added per player colour, and PlayerManager is
 * initialised last.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

public class LevelManager : Singleton<LevelManager> {
	
	[Serializable]
	public class TileDefinition {
		public string id;
		public GameObject prefab;
		public bool passable;
		public string eventId;
		public string spawnEventId;
	}
	
	public TileDefinition[] tileList;
	
	// one glyph layer colour per player
	public Color[] playerColors;
	
	public int tileSize = 32;
	
	TileMap map;
	
	List<TileInstance> spawnEvents = new List<TileInstance>();
	
	// builds the map from StreamingAssets/level.dat: one line a row, one character a tile
	void Start () {
		EasyMap<string,TileDefinition> defs = new EasyMap<string, TileDefinition>();
		
		foreach(TileDefinition def in tileList){
			defs.put(def.id, def);
		}
		
		string[] rows = File.ReadAllLines(Application.streamingAssetsPath + "/level.dat");
		
		// The width comes from the first row, so every later row needs at least that many
		// characters or the lookup below goes out of range.
		map = new TileMap(rows[0].Length, rows.Length);
		
		for(int q = 0; q < map.entries.Length; q++){
			Int2 xy = map.index2xy(q);
			
			TileDefinition def = defs.get(rows[xy.y][xy.x].ToString());
			
			GameObject tile = UnityEngine.Object.Instantiate(def.prefab);
			
			tile.transform.parent = transform;
			// With the default tileSize of 32, tile (2,3) sits at pixel (64,96), which TileUtil
			// turns into local position (0.64, -0.96, 0).
			TileUtil.Place(tile.transform, GetTilePixelCoords(xy));
			
			TileInstance inst = new TileInstance(def, xy, tile);
			
			map.entries[q] = new TileMapEntry(map, inst);
			
			if(!string.IsNullOrEmpty(def.spawnEventId)){
				spawnEvents.Add(inst);
			}
		}
		
		for(int p = 0; p < playerColors.Length; p++){
			map.glyphLayers.Add(new GlyphLayer(gameObject, map, p, playerColors[p]));
		}
		
		// Called only after every entry and glyph layer exists, so PlayerManager sees a complete
		// map.
		Singleton<PlayerManager>.Instance.init();
	}
	
	public TileMap GetTileMap(){
		return map;
	}
	
	public Int2 GetTilePixelCoords(Int2 tile){
		return tile * tileSize;
	}
	
	public List<TileInstance> GetSpawnEvents(){
		return spawnEvents;
	}
	
	public void hideMap(){
		foreach(TileMapEntry entry in map.entries){
			entry.showTile(false);
		}
	}
}
