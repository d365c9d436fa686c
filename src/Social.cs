using UnityEngine;
using System.Collections;
using Facebook;

/// <summary>
/// Shares a picture of the screen on Facebook, logging in first when needed.
/// </summary>
public class Social : MonoBehaviour {
	public const string SUCCESS = "Success Response";

	/// <summary>
	/// SUCCESS once the last post went through, else the error that came back.
	/// </summary>
	public string lastResponse = string.Empty;

	public void PostScreenShot() {
		if (FB.IsLoggedIn) {
			StartCoroutine(post());
		} else {
			FB.Login("publish_actions", onLoggedIn);
		}
	}

	void onLoggedIn(FBResult result) {
		if (FB.IsLoggedIn) {
			StartCoroutine(post());
		} else {
			lastResponse = result.Error;
		}
	}

	IEnumerator post() {
		// The screen can be read once the frame is drawn.
		yield return new WaitForEndOfFrame();
		Texture2D screenshot = new Texture2D(Screen.width, Screen.height);
		screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		WWWForm form = new WWWForm();
		form.AddBinaryData("image", screenshot.EncodeToPNG(), "screenshot.png");
		FB.API("me/photos", HttpMethod.POST, onPosted, form);
	}

	void onPosted(FBResult result) {
		lastResponse = string.IsNullOrEmpty(result.Error) ? SUCCESS : "Error Response: " + result.Error;
	}
}
