/*
 * Stores the grid as a row-major array of entries. Off-map positions give null from GetTile, and
 * the glyph layers are kept one per player index.
 */
using System.Collections.Generic;

public class TileMap {
	
	public int width;
	public int height;
	
	public TileMapEntry[] entries;
	public List<GlyphLayer> glyphLayers = new List<GlyphLayer>();
	
	public TileMap(int setWidth, int setHeight){
		width = setWidth;
		height = setHeight;
		entries = new TileMapEntry[width * height];
	}
	
	/// <summary>
	/// Row-major: with width 5, index 12 gives (2,2), and xy2index turns (2,2) back into 2*5+2 =
	/// 12.
	/// </summary>
	public Int2 index2xy(int index){
		return new Int2(index % width, index / width);
	}
	
	public int xy2index(Int2 xy){
		return xy.y * width + xy.x;
	}
	
	public bool isValid(Int2 xy){
		return xy.x >= 0 && xy.y >= 0 && xy.x < width && xy.y < height;
	}
	
	public TileMapEntry GetTile(Int2 xy){
		if(!isValid(xy)){
			return null;
		}
		return entries[xy2index(xy)];
	}
	
	public bool isPassable(Int2 xy){
		return GetTile(xy).inst.def.passable;
	}
	
	public GlyphLayer getGlyphLayer(int index){
		return glyphLayers[index];
	}
}
