/*
 * Ties one placed tile's definition to its grid position and the GameObject instantiated for it.
 */
using UnityEngine;

public class TileInstance {
	
	public LevelManager.TileDefinition def;
	public Int2 tilePos;
	public GameObject tile;
	
	public TileInstance(LevelManager.TileDefinition setDef, Int2 setTilePos, GameObject setTile){
		def = setDef;
		tilePos = setTilePos;
		tile = setTile;
	}
}
