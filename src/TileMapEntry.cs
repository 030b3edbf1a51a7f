/*
 * Wraps a TileInstance with a link back to its map, so an entry can show or hide its tile and find
 * nearby entries.
 */
using System.Collections.Generic;

public class TileMapEntry {
	
	public TileInstance inst;
	
	TileMap map;
	
	public TileMapEntry(TileMap setMap, TileInstance setInst){
		map = setMap;
		inst = setInst;
	}
	
	public void showTile(bool bShow){
		inst.tile.SetActive(bShow);
	}
	
	// the entries within distance tiles across and down, this one left out
	public List<TileMapEntry> getAdjacentDistance(int distance){
		// A square of side 2*distance+1 minus the centre: distance 1 gives up to 8 entries, a
		// corner tile such as (0,0) gives 3, and distance 0 gives none.
		List<TileMapEntry> output = new List<TileMapEntry>();
		
		for(int dy = -distance; dy <= distance; dy++){
			for(int dx = -distance; dx <= distance; dx++){
				Int2 xy = inst.tilePos + new Int2(dx, dy);
				
				if((dx != 0 || dy != 0) && map.isValid(xy)){
					output.Add(map.GetTile(xy));
				}
			}
		}
		return output;
	}
}
