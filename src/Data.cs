/*
 * Key names for stored values: score, diamonds, current and maximum length, and a first-play flag.
 */
using UnityEngine;

public class Data
{
	public static readonly string Score = "score";
	public static readonly string Diamond ="diamond";
	public static readonly string curLen = "curLen";
	public static readonly string maxLen = "maxLen";
	public static readonly string Firstplay = "firstplay";
}
