/*
 * Counts how often each value is added, keeping distinct values in first-seen order in hits and
 * counting nulls separately. When nulls are discarded they still raise nullCount, but they stay
 * out of the total and out of hits.
 */
using System.Collections.Generic;

using UnityEngine;

public class Histogram<T> {
	
	private	int		nullCount;
	private List<T>	hits = new List<T>();
	private Dictionary<T,int> counts = new Dictionary<T, int>();
	
	int			totalCount;
	
	bool bDiscardNull;
	
	public 			Histogram(){
		bDiscardNull = false;
	}
	
	public 			Histogram(bool setDiscardNull){
		bDiscardNull = setDiscardNull;
	}
	
	public 		List<T> getHits(){return hits;}
	public 		int	getCount(T query){
		if(query == null){
			return nullCount;
		}
		
		if(counts.ContainsKey(query)){
			return counts[query];
		}
		
		return 0;			
	}
	
	public		int		getNullCount(){return nullCount;}
	public		int		getTotalCount(){return totalCount;}
	
	public void reset(){
		totalCount = 0;
		nullCount = 0;
		counts.Clear();
		hits.Clear();
	}
	
	public void add(T value){
		if(value != null || !bDiscardNull){
			totalCount++;
		}
		
		int prevCount;
		
		if(value == null){
			prevCount = nullCount;
			nullCount++;
		}
		else if(counts.ContainsKey(value)){
			prevCount = counts[value];
			counts[value] = prevCount + 1;
		}
		else{
			counts.Add(value, 1);
			prevCount = 0;
		}
		
		// Adding a, b, a gives hits [a, b], a count of 2 for a and a total of 3.
		if(prevCount == 0){
			if(value != null || !bDiscardNull){
				hits.Add(value);
			}
		}
	}
}
