/*
 * Wraps a Dictionary so a null key can be stored: the null key's value lives in two separate
 * fields, outside the dictionary. Keys are also recorded in a list in insertion order, and missing
 * keys read as default(V). Writes go through put and removals through remove, which keep the list
 * and the dictionary in step, so getKeys lists each stored key once.
 */
using UnityEngine;
using System.Collections.Generic;

public class EasyMap<K,V> {
	
	public EasyMap(){}
	
	private Dictionary<K,V> impl = new Dictionary<K, V>(AOTHelper.MakeComparator<K>());
	private List<K> keys = new List<K>();
	
	// null support
	private bool bHaveNullKey;
	private V nullKeyValue;
	
	
	public bool containsKey(K key){
		return impl.ContainsKey(key);
	}
	
	public int getCount(){
		return keys.Count;
	}
	
	public bool has(K key){
		if(key == null){
			return bHaveNullKey;
		}
		
		return impl.ContainsKey(key);
	}

	public V read(K key){
		if(key == null){
			return bHaveNullKey ? nullKeyValue : default(V);
		}
		
		if(!impl.ContainsKey(key)){
			return default(V);
		}
		
		return impl[key];
	}
	
	/// <summary>
	/// Virtual so EasyMapRef can create missing entries; read stays non-virtual for lookups without
	/// that side effect.
	/// </summary>
	public virtual V get(K key){
		return read(key);
	}
	
	public void put(K key, V value){
		
		if(key == null){
			if(!bHaveNullKey){
				keys.Add(key);
			}
	
			bHaveNullKey = true;
			nullKeyValue = value;
			
			return;
		}
		
		if(impl.ContainsKey(key)){
			impl[key] = value;
		}
		else{
			impl.Add(key, value);
			keys.Add(key);
		}
	}
	
	public void reset(){
		bHaveNullKey = false;
		nullKeyValue = default(V);
		
		impl.Clear();
		keys.Clear();
	}
	
	public List<K> getKeys(){
		// Returns the live list, not a copy, so changing it alters the map's key order and count.
		return keys;
	}
	
	protected void copyInto(EasyMap<K,V> dest){
		List<K> keys = getKeys();
		
		foreach(K key in keys){
			dest.put(key, read(key));
		}
	}
	
	public void remove(K key){
		if(!has(key)){
			return;
		}
		
		keys.Remove(key);
		
		if(key == null){
			bHaveNullKey = false;
			nullKeyValue = default(V);
		}
		else{
			impl.Remove(key);
		}
	}
	
	public static string Map2String(EasyMap<K,V> map){
		string output = string.Empty;
		output += "Map = {\n";
			
		List<K> keys = map.getKeys();
			
		for(int q = 0; q < keys.Count; q++){
			K key = keys[q];
			V value = map.get(key);
				
			output += "\t\t'" + key + "' => '" + value + "'\n";
		}
			
		output += "\t} // count = " +keys.Count + ";\n";
		
		return output;
	}
}
