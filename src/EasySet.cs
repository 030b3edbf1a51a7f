/*
 * A set stored as an EasyMap with every member mapped to 1; has tests membership and getKeys gives
 * insertion order.
 */
using System.Collections.Generic;

using UnityEngine;

public class EasySet<K> : EasyMap<K,int> {
	
	public 		EasySet(){}
	
	public void add(K key){
		put(key, 1);
	}
	
	public EasySet<K> copySet(){
		EasySet<K>	output = new EasySet<K>();
		
		copyInto(output);
		
		return output;
	}
	
	public void addAll(IEnumerable<K> items){
		foreach(K item in items){
			add(item);
		}
	}
}
