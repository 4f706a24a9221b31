/*
 * Extension helpers for plain collections and loosely typed data: loops and counts over lists and
 * arrays, and tolerant conversions for values taken from a Hashtable or ArrayList, such as decoded
 * JSON. The converters fall back to a default value for a missing key or a null value. The array
 * converters return an empty array for anything that isn't an ArrayList.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public static class SharpExtension {

	/// <summary>
	/// Predicate for ExCount; it returns true for each element that should be counted.
	/// </summary>
	public delegate bool ExCountFunc<in T>(T e);

	public static void ExEach<T>(this List<T> list, Action<T> func) {
		foreach (var item in list) {
			func.Invoke(item);
		}
	}

	public static void ExEach<T>(this T[] list, Action<T> func) {
        foreach (var item in list) {
			func.Invoke(item);
        }
    }

	/// <summary>
	/// Variant that knows the index: the callback gets each element together with its position.
	/// </summary>
	public static void ExEach<T>(this List<T> list, Action<T, int> func) {
		for(var i = 0; i < list.Count; i++) {
			func.Invoke(list[i], i);			
		}
	}

	public static void ExEach<T>(this T[] list, Action<T, int> func) {
        for(var i = 0; i < list.Length; i++) {
			func.Invoke(list[i], i);			
		}
    }

	/// <summary>
	/// Passes only the index, so the callback reads the element itself if it needs it.
	/// </summary>
	public static void ExEach<T>(this List<T> list, Action<int> func) {
		for(var i = 0; i < list.Count; i++) {
			func.Invoke(i);			
		}
	}

	public static void ExEach<T>(this T[] list, Action<int> func) {
        for(var i = 0; i < list.Length; i++) {
			func.Invoke(i);			
		}
    }

	/// <summary>
	/// Counts the elements for which the predicate holds; e.g. {1, 4, 6} with e =&gt; e &gt; 3
	/// gives 2.
	/// </summary>
	public static int ExCount<T>(this List<T> list, ExCountFunc<T> func) {
		var result = 0;
		for (int i = 0; i < list.Count; i++)
        {
			if(func.Invoke(list[i])) result++;
		}
		return result;
	}

	public static int ExCount<T>(this T[] list, ExCountFunc<T> func) {
		var result = 0;
        for (int i = 0; i < list.Length; i++)
        {
            if (func.Invoke(list[i])) result++;
        }
        return result;
    }

	/// <summary>
	/// Expects an ArrayList. Each element is cast with as, so an element of another type becomes
	/// null in the result.
	/// </summary>
	public static T[] ToArrayAs<T>(this object obj) where T : class {
		var ary = obj as ArrayList;
		var result = new T[ary.Count];
		for (int i = 0; i < ary.Count; i++) {
			result[i] = ary[i] as T;
		}
		return result;
	}

	/// <summary>
	/// A missing key gives the default, and so does a key that holds null.
	/// </summary>
	public static string ToStr(this Hashtable hash, string key, string defaultValue = "") {
		if( hash.ContainsKey(key) ) return hash[key].ToStr(defaultValue);
		return defaultValue; 
	}
	
	/// <summary>
	/// Unlike the string, float and bool lookups, this one also accepts a null table.
	/// </summary>
	public static int ToInt(this Hashtable hash, string key, int defaultValue = 0) {
		if( hash != null && hash.ContainsKey(key) ) return hash[key].ToInt(defaultValue);
		return defaultValue;
	}

	public static float ToFloat(this Hashtable hash, string key, float defaultValue = 0) {
		if( hash.ContainsKey(key) ) return hash[key].ToFloat(defaultValue);
		return defaultValue;
	}

	public static bool ToBool(this Hashtable hash, string key, bool defaultValue = false) {
		if( hash.ContainsKey(key) ) return hash[key].ToBool(defaultValue);
		return defaultValue;
	}

	public static bool KeyEquals(this Hashtable hash, string key, object value) {
		return hash != null && hash.ContainsKey(key) && hash[key] == value;
	}

	/// <summary>
	/// Compares through ToInt, so a stored "3" and a stored 3 both match 3; values that don't parse
	/// read as 0.
	/// </summary>
	public static bool KeyEquals(this Hashtable hash, string key, int value) {
		return hash != null && hash.ContainsKey(key) && hash[key].ToInt(0) == value;
	}

	/// <summary>
	/// Writes one "key=value" line per entry, in the table's own key order.
	/// </summary>
	public static string Print(this Hashtable hash) {
		StringBuilder sb = new StringBuilder();
		foreach(var key in hash.Keys) {
			sb.Append( key + "=" + hash[key] + "\n");
		}
		return sb.ToString();
	}

	/// <summary>
	/// Parses the value's trimmed text: " 42 " gives 42, while 4.5 or "abc" give the default
	/// because int.TryParse rejects them.
	/// </summary>
	public static int ToInt(this object obj, int defaultValue = 0) {
		if(obj == null) return defaultValue;
		var res = defaultValue;
		// TryParse sets res to 0 on failure, so the default has to be restored.
		if(!int.TryParse(obj.ToString().Trim(), out res)) res = defaultValue;
		return res;
	}

	/// <summary>
	/// Convert.ToBoolean accepts bools, numbers (any nonzero number is true) and the strings "true"
	/// and "false"; any other string throws FormatException.
	/// </summary>
	public static bool ToBool(this object obj, bool defaultValue = false) {
		return obj != null ? System.Convert.ToBoolean(obj) : defaultValue;
	}

	public static string ToStr(this object obj, string defaultValue = "") {
		return obj != null ? obj.ToString() : defaultValue;
	}

    public static string StrTrim(this string obj) {
        return obj != null ? obj.Trim() : obj;
    }

	/// <summary>
	/// Convert.ToSingle parses strings using the current culture, so the decimal separator it
	/// expects can depend on the device locale.
	/// </summary>
	public static float ToFloat(this object obj, float defaultValue = 0) {
		return obj != null ? System.Convert.ToSingle(obj) : defaultValue;
	}

	public static DateTime ToDateTime(this object obj, DateTime defaultValue) {
		return obj != null ? System.Convert.ToDateTime(obj) : defaultValue;
	}

    /// <summary>
    /// Each element goes through ToInt, so entries that don't parse become 0.
    /// </summary>
    public static int[] ToIntArray(this object obj) {
	    var a = obj as ArrayList;
	    if (a == null)
	    {
	        return new int[0];
	    }
        var result = new int[a.Count];
	    for (var i = 0; i < a.Count; i++)
	    {
	        result[i] = a[i].ToInt();
	    }
	    return result;
	}

    public static bool[] ToBoolArray(this object obj) {
	    var a = obj as ArrayList;
	    if (a == null)
	    {
	        return new bool[0];
	    }
        var result = new bool[a.Count];
	    for (var i = 0; i < a.Count; i++)
	    {
            result[i] = a[i].ToBool();
	    }
	    return result;
	}

    public static float[] ToFloatArray(this object obj) {
	    var a = obj as ArrayList;
	    if (a == null)
	    {
	        return new float[0];
	    }
        var result = new float[a.Count];
	    for (var i = 0; i < a.Count; i++)
	    {
            result[i] = a[i].ToFloat();
	    }
	    return result;
	}

	/// <summary>
	/// Clamps into min..max; e.g. with 0..10, 15 gives 10 and 7 stays 7.
	/// </summary>
	public static int Between(this int num, int min, int max) {
		if(num > max) return max;
		if(num < min) return min;
		return num;
	}

	public static float Between(this float num, float min, float max) {
		if(num > max) return max;
		if(num < min) return min;
		return num;
	}

    /// <summary>
    /// Writes one "key=value" line per entry; used to log outgoing request data.
    /// </summary>
    public static string ToStringFull(this Dictionary<string, object> list) {
        var builder = new System.Text.StringBuilder();
        foreach (var element in list)
        {
            builder.AppendLine(element.Key + "=" + element.Value);
        }
        return builder.ToString();
    }


}
