/*
 * Looks up glyph sprites by index; -1 means no glyph and counts as valid, and any other index must
 * fall inside the array.
 */
using UnityEngine;

public class GlyphManager : Singleton<GlyphManager> {
	public Sprite[] glyphs;
	
	public Sprite GetGlyph(int index){
		if(index == -1){return null;}
		
		if(!IsValidGlyph(index)){
			Debug.LogError("bad index-1: " + index);
			return null;
		}
		
		return glyphs[index];
	}
	
	public bool IsValidGlyph(int index){
		if(index == -1){
			return true;
		}
		if(index < 0 || index >= glyphs.Length){
			return false;
		}
		
		return true;
	}
}
