/*
 * Provides an equality comparer for any type argument that handles null reference values, and a
 * factory that EasyMap uses to build its dictionary comparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class AOTHelper {

	public static readonly ValueEqualityComparator<int> IntComparator = new ValueEqualityComparator<int>();

	public static IEqualityComparer<T> MakeComparator<T>(){
		return new ValueEqualityComparator<T>();
	}
	
	public static void AOTBlessing() {
        Dictionary<GameObject, int> dicBlessGO = new Dictionary<GameObject, int>();
        Dictionary<int, int> dicBlessInt = new Dictionary<int, int>(MakeComparator<int>());
        List<int> lstBlessInt = new List<int>();
    }
}

public class ValueEqualityComparator<T> : IEqualityComparer<T> {
	public bool Equals(T x, T y) {
		// Value types cannot be null, so their own Equals is used directly.
		if (typeof(T).IsValueType) {
			// Value-type: Use default comparer
			return x.Equals(y);
		} else {
			// Ref-type: Ref-equality, with nulls
			if (object.ReferenceEquals(x, y)) {
				return true;
			}
			if (x == null) {
				return false;
			}
			if (y == null) {
				return false;
			}
			return x.Equals(y);
		}
	}
	
	public int GetHashCode(T obj) {
		// Every null reference hashes to int.MinValue, which matches Equals treating two nulls as
		// equal.
		if (!typeof(T).IsValueType && obj == null) {
			// Special case to avoid dereferencing null
			return int.MinValue;
		}
		return obj.GetHashCode();
	}
}
