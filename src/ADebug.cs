/*
 * Thin wrappers over Unity's Debug.Log that add format-string logging and comma-joined logging of
 * any number of values.
 */
using UnityEngine;
using System.Text;
using System;

public class ADebug {

	public ADebug() {
	}

	public static void Log(string msg) {
		Debug.Log(msg);
	}

	public static void Log(string msg, params System.Object[] _params) {
		Debug.Log(string.Format(msg, _params));
	}

	/// <summary>
	/// A single value goes to Debug.Log as is; otherwise the values are joined, e.g. (1, "a", 2.5)
	/// logs "1, a, 2.5", and no values logs an empty line.
	/// </summary>
	public static void LogParams(params System.Object[] _params) {
		if(_params.Length == 1) {
			Debug.Log(_params[0]);
			return;
		}
		StringBuilder sb = new StringBuilder();
		for(var i = 0; i < _params.Length; i++) {
			var obj = _params[i];
			sb.Append(obj);
			if(i != _params.Length - 1) sb.Append(", ");
		}
		Debug.Log(sb.ToString());
	}
}
