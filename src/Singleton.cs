using UnityEngine;

/// <summary>
/// One live T: the one already in the scene, else a new GameObject carrying T. It is kept across
/// scene loads, so the level chosen in the menu and the user data reach the stages.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T>();
				if (instance == null) {
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}
}
