using UnityEngine;

/// <summary>
/// Game analytics events, kept across scenes. There is no analytics server here: each event is
/// written to the log.
/// </summary>
public class GoogleAnalytics : MonoBehaviour {
	public static GoogleAnalytics instance;

	public const string LABEL_STAGE = "stage_{0}_{1}";
	public const string ACTION_EARN = "earn_{0}_to_{1}_coins";
	public const string CATEGORY_COIN = "coin";

	/// <summary>
	/// Band bounds in meters and in coins, in rising order.
	/// </summary>
	public float[] distanceRanges = { 0, 100, 250, 500, 1000, 2500, 5000, 10000 };
	public float[] coinRanges = { 0, 10, 50, 100, 250, 500, 1000 };

	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public float[] rangeFor(float value) {
		return rangeFor(value, distanceRanges);
	}

	/// <summary>
	/// The {lower, upper} band that holds the value; past the last bound, {last, last}.
	/// </summary>
	public float[] rangeFor(float value, float[] ranges) {
		int i = 0;
		while (i < ranges.Length - 1 && value >= ranges[i + 1]) {
			i++;
		}
		return new float[] { ranges[i], ranges[i < ranges.Length - 1 ? i + 1 : i] };
	}

	public void trackEvent(string category, string action, string label, long value) {
		Debug.Log(string.Format("GA event: {0} / {1} / {2} / {3}", category, action, label, value));
	}
}
