/*
 * Maps each key to a list of values held in an EasyMapRef, which creates an empty list the first
 * time get sees a key. In unique mode, add skips values already in the key's list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EasyMapList<K,V> {
	
	public 				EasyMapList(){ 
		bUniqueLists = false;
	}
	
	public 				EasyMapList(bool setUnique){ 
		bUniqueLists = setUnique;
	}
	
	private bool bUniqueLists;
	
	private EasyMapRef<K, List<V>> impl = new EasyMapRef<K, List<V>>();
	
	public List<V> get(K key){
		
		return impl.get(key); 
	}
	
	public int countOf(K key){
		// Checks has first because calling get would create and register an empty list.
		if(!impl.has(key))
			return 0;
		
		return get(key).Count;
	}

	public bool has(K key){
		return impl.has(key) && countOf(key) > 0;
	}
	
	public bool has(K key, V value){
		return has(key) && get(key).Contains(value);
	}

	public List<K> getKeys(){
		return impl.getKeys();
	}
	
	public int getCount(){
		return getKeys().Count;
	}
	
	public void removeList(K key){
		impl.remove(key);
	}
	
	public void remove(K key, V value){
		get(key).Remove(value);
	}
	
	public void add(K key, V value){
		
		if(bUniqueLists){
			if(has(key, value)){
				return;
			}
		}
		
		get(key).Add(value);
	}
	
	public void reset(){
		impl.reset();
	}
	
}
