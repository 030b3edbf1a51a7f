/*
 * A map whose get inserts a newly constructed value for any missing key before returning it.
 */
using UnityEngine;

public class EasyMapRef<K,V> : EasyMap<K,V> where V : new()
{
	
	public EasyMapRef(){}
	
	
	public override V get(K key){
		if(!has(key)){
			put(key, new V());
		}
		
		return read(key);
	}

	public EasyMapRef<K,V> copyRef(){
		EasyMapRef<K,V> copy = new EasyMapRef<K, V>();
		
		copyInto(copy);
		
		return copy;
	}
}
