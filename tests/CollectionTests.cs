/*
 * Tests the project's collection helpers (EasyMap, EasyMapRef, EasyMapList, EasySet, Histogram)
 * and the AOTHelper equality comparers. Each test builds fresh instances and checks their results
 * with asserts. Together they fix the order in which keys come back, how null keys and values are
 * treated, the zero default on a lookup that misses, and what a copy shares with its source.
 */
using System.Collections.Generic;

using Xunit;

public class CollectionTests {
	
	[Fact]
	public void EasyMapKeepsKeysInOrderWithANullKey(){
		EasyMap<string,int> map = new EasyMap<string, int>();
		map.put("b", 1);
		map.put(null, 2);
		map.put("a", 3);
		// Putting "b" again replaces its value but keeps its first place, so the keys stay b,
		// null, a.
		map.put("b", 4);
		
		Assert.Equal(new List<string>{"b", null, "a"}, map.getKeys());
		Assert.Equal(4, map.get("b"));
		Assert.Equal(2, map.get(null));
		// A key that was never put reads back as int's default, 0.
		Assert.Equal(0, map.get("missing"));
		// The expected text prints the null key as empty quotes, lists entries in insertion order
		// and gives the count of 3 after the closing brace.
		Assert.Equal("Map = {\n\t\t'b' => '4'\n\t\t'' => '2'\n\t\t'a' => '3'\n\t} // count = 3;\n", EasyMap<string,int>.Map2String(map));
		
		map.remove(null);
		map.remove("b");
		Assert.False(map.has(null));
		Assert.Equal(new List<string>{"a"}, map.getKeys());
		
		map.reset();
		Assert.Equal(0, map.getCount());
	}
	
	[Fact]
	public void EasyMapRefCreatesOnGetAndCopiesRefs(){
		EasyMapRef<int, List<int>> map = new EasyMapRef<int, List<int>>();
		// get on key 1, never put, must yield a list that the map then holds, so the Add lands in
		// the map.
		map.get(1).Add(5);
		
		EasyMapRef<int, List<int>> copy = map.copyRef();
		// The copy shares the list under key 1 with the source, but a put into the copy must leave
		// the source without key 2.
		copy.put(2, new List<int>());
		
		Assert.Same(map.get(1), copy.get(1));
		Assert.False(map.has(2));
	}
	
	[Fact]
	public void EasyMapListKeepsUniqueListsWhenAsked(){
		EasyMapList<string,int> unique = new EasyMapList<string, int>(true);
		EasyMapList<string,int> plain = new EasyMapList<string, int>();
		unique.add("k", 1);
		// The map built with true drops the repeated pair, so its count ends at 1 and the plain
		// map's at 2.
		unique.add("k", 1);
		plain.add("k", 1);
		plain.add("k", 1);
		
		Assert.Equal(1, unique.countOf("k"));
		Assert.Equal(2, plain.countOf("k"));
		Assert.Equal(0, plain.countOf("missing"));
		
		// Removing the only value leaves no entry for "k" at all.
		unique.remove("k", 1);
		Assert.False(unique.has("k"));
	}
	
	[Fact]
	public void EasySetCopiesApart(){
		EasySet<string> set = new EasySet<string>();
		// The repeated "a" is kept once, and keys come back in first-seen order.
		set.addAll(new string[]{"a", "b", "a"});
		
		EasySet<string> copy = set.copySet();
		copy.add("c");
		
		Assert.Equal(new List<string>{"a", "b"}, set.getKeys());
		Assert.True(copy.has("c"));
	}
	
	[Fact]
	public void HistogramCountsFirstHitsAndNulls(){
		Histogram<string> histogram = new Histogram<string>();
		// Built with true, the histogram drops null values, so only three of the five adds count.
		Histogram<string> discarding = new Histogram<string>(true);
		foreach(string value in new string[]{"x", null, "y", "x", null}){
			histogram.add(value);
			discarding.add(value);
		}
		
		Assert.Equal(new List<string>{"x", null, "y"}, histogram.getHits());
		Assert.Equal(2, histogram.getCount("x"));
		Assert.Equal(2, histogram.getNullCount());
		// The total counts every add, nulls included: 2 x, 1 y and 2 null make 5.
		Assert.Equal(5, histogram.getTotalCount());
		Assert.Equal(new List<string>{"x", "y"}, discarding.getHits());
		Assert.Equal(3, discarding.getTotalCount());
	}
	
	[Fact]
	public void ComparatorHandlesNullsAndValues(){
		IEqualityComparer<string> refs = AOTHelper.MakeComparator<string>();
		
		Assert.True(refs.Equals(null, null));
		Assert.False(refs.Equals("a", null));
		Assert.False(refs.Equals(null, "a"));
		// Hashing null is expected to give int.MinValue.
		Assert.Equal(int.MinValue, refs.GetHashCode(null));
		Assert.True(AOTHelper.IntComparator.Equals(3, 3));
	}
}
