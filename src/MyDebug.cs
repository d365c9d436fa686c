/*
 * Logs all arguments as one line, each followed by a space, with null shown as "NULL"; trace(1,
 * null) logs "1 NULL ".
 */
using UnityEngine;

public class MyDebug {
	private static string SEPARATOR = " ";
	public static void trace(params object[] objs) {
		string msg = string.Empty;
		for (int i = 0; i < objs.Length; i++) {
			object obj = objs[i];
			if (obj == null) {
				msg += "NULL";
			} else {
				msg += obj.ToString();
			}
			msg += SEPARATOR;
		}
		Debug.Log(msg);
	}
	
}
