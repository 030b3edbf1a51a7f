/*
 * Holds one glyph index per map tile, with -1 meaning no glyph. Each tile also gets a hidden
 * sprite renderer under a child object of the given root. Refresh copies the data into the
 * renderers, showing only tiles whose index resolves to a sprite in GlyphManager. Save writes a
 * width,height header line followed by one comma-separated row per map row. Load fetches such a
 * file through a coroutine, and FinishLoad parses it with setData, which does not refresh the
 * renderers itself.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class GlyphLayer {
	
	TileMap map;
	
	int layerIndex;
	int[] data;
	SpriteRenderer[] vis;
	
	Color layerColor;
	
	public GlyphLayer(GameObject root, TileMap setMap, int setLayerIndex, Color setLayerColor){
		map = setMap;
		layerIndex = setLayerIndex;
		
		int count = map.width * map.height;
		
		data = new int[count];
		vis = new SpriteRenderer[count];
		
		GameObject glyphLayerObj = new GameObject("glyph_layer_" + layerIndex);
		
		Transform layerTransform = glyphLayerObj.transform;
		
		layerTransform.parent = root.transform;
		TileUtil.ResetTransform(layerTransform);
		
		LevelManager lvl = Singleton<LevelManager>.Instance;
		
		layerColor = setLayerColor;
		
		for(int q = 0; q < count; q++){
			data[q] = -1;
			
			Int2 xy = map.index2xy(q);
			
			GameObject glyphObj = new GameObject("glyph_" + xy);
			
			SpriteRenderer rend = glyphObj.AddComponent<SpriteRenderer>();
			
			rend.color = layerColor;
			// A high sorting order draws glyphs above sprites with a lower order.
			rend.sortingOrder = 10000;
			
			vis[q] = rend;
			
			Transform trans = glyphObj.transform;
			
			trans.parent = layerTransform;
			
			TileUtil.Place(trans, lvl.GetTilePixelCoords(xy));
			
			glyphObj.SetActive(false);
		}
	}
	
	public void Refresh(){
		for(int q = 0; q < data.Length; q++){
			
			SpriteRenderer rend = vis[q];
			
			bool bActive = false;
			
			// Indices GlyphManager rejects give a null sprite and leave the renderer hidden.
			if(data[q] != -1){
				Sprite glyph = GlyphManager.Instance.GetGlyph(data[q]);
				
				if(glyph != null){
					rend.sprite = glyph;
					
					bActive = true;
				}
			}
			
			rend.gameObject.SetActive(bActive);
		}		
	}
	
	public int read(Int2 tile){
		if(map.isValid(tile)){
			int index = map.xy2index(tile);
			return data[index];
		}
		
		return -1;
	}
	public void write(Int2 tile, int value, bool bLocallyModified){
		if(!map.isValid(tile)){ 
			Debug.LogError("invalid tile: " + tile);
			return; 
		}
		
		int index = map.xy2index(tile);
		
		// onChanged fires only on an actual change; writing the same value again does nothing.
		if(data[index] != value){
			data[index] = value;
			onChanged(index, tile, value, bLocallyModified);
		}
	}
	
	public int GetLayerIndex(){
		return layerIndex;
	}
	
	void onChanged(int index, Int2 tile, int value, bool bLocallyModified){
		
	}
	
	public void test(){
		for(int q = 0; q < data.Length; q++){
			// Fills indices cycling from -1 to 7: index 0 gets -1, index 1 gets 0, and index 9
			// gets -1 again.
			data[q] = (q % 9) - 1;
		}
	}
	
	public void Save(string filename){
		StringBuilder builder = new StringBuilder(4096);
		
		builder.Append(map.width);
		builder.Append(",");
		builder.Append(map.height);
		builder.Append("\n");
		
		for(int iy = 0; iy < map.height; iy++){
			for(int ix = 0; ix < map.width; ix++){
				
				if(ix > 0){
					builder.Append(",");
				}
				
				int index = map.xy2index(new Int2(ix,iy));
				
				builder.Append(data[index]);
			}
			
			builder.Append("\n");
		}
		
		System.IO.File.WriteAllText(filename, builder.ToString());
	}
	
	public void Load(string filename){
		CoroutineUtil.StartCoroutine(CoLoad(filename));
	}
	
	IEnumerator CoLoad(string filename){
		string url = filename;
		
		var www = new WWW(url);
		
		yield return www;
		
		if(!string.IsNullOrEmpty(www.error)){
			Debug.LogError("error loading glyphlayer map from '" + url + "': " + www.error);
		}
		
		// Parsing still runs after an error, using whatever text WWW returned.
		FinishLoad(www.text);
	}
	
	void FinishLoad(string text){
		text = text.Replace("\r\n", "\n");
		text = text.Replace("\r", "\n");
		
		char[] lineBreakSplit = new char[]{'\r', '\n'};
		char[] elemSplit = new char[]{','};
		
		string[] lines = text.Split(lineBreakSplit);
		
		List<string> rows = new List<string>(lines);
		
		// The header line is dropped unread; the map's own size bounds what setData accepts.
		rows.RemoveAt(0);
		
		lines = rows.ToArray();
		
		for(int iy = 0; iy < lines.Length; iy++){
			string[] currTiles = lines[iy].Trim().Split(elemSplit);
			for(int ix = 0; ix < currTiles.Length; ix++){
				string trimmed = currTiles[ix].Trim();
				// -2 marks a parse failure, which is logged and stored as -1. A blank line splits
				// into one empty field, so it becomes an empty glyph at column 0.
				int tileIndex = -2;
				
				if(!int.TryParse(trimmed, out tileIndex)){
					tileIndex = -2;
				}
				
				if(tileIndex == -2){
					Debug.LogError("failed to parse: '" + trimmed + "' @ (" + ix + ", " + iy + ")");
					tileIndex = -1;
				}
				
				setData (ix, iy, tileIndex);
			}
		}
	}
	
	/// <summary>
	/// Off-map coordinates are ignored, and indices GlyphManager rejects are stored as -1;
	/// onChanged is not called.
	/// </summary>
	public void setData(int ix, int iy, int value){
		Int2 xy = new Int2(ix, iy);
		
		if(map.isValid(xy)){
			bool bValidGlyph = GlyphManager.Instance.IsValidGlyph(value);
			
			if(!bValidGlyph){
				value = -1;
			}
			
			int index = map.xy2index(xy);
			
			data[index] = value;
		}
	}
}
