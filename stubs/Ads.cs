// Stand-in for the ad service's component, which can't be had here: it keeps which places have an
// ad cached and logs each ad it shows.
using System.Collections.Generic;
using UnityEngine;

public class Ads : MonoBehaviour {
	/// <summary>
	/// The service's cache outlives the scene that asked for it.
	/// </summary>
	internal static readonly HashSet<string> cached = new HashSet<string>();

	public bool hasCache(string place) { return cached.Contains(place); }

	public void Cache(string place) {
		cached.Add(place);
		Debug.Log("Ad cached: " + place);
	}

	public void showAds(string place) { Debug.Log("Ad shown: " + place); }
}
