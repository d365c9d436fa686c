/*
 * Builds GameObjects for the scene and prefab builders through chained extension calls. Node
 * creates and places an object, and Add, Tagged, Picture, Box and Animated each attach or
 * configure one component, then return the same object so the calls chain. Blank makes the
 * placeholder sprites that Picture, States and the menu builders use. Sprites and Clip load assets
 * from Resources.
 */
using System;
using UnityEngine;

namespace Example {
	/// <summary>
	/// Small helpers for the scene and prefab builders: objects, blank art, buttons.
	/// </summary>
	static class Build {
		/// <summary>
		/// Scenes.Runner puts only this layer in a runner's collisionMask, and the stage ground and
		/// the clouds are placed on it.
		/// </summary>
		public const int GroundLayer = 8;

		public static GameObject Node(string name, float x, float y, GameObject parent = null, float z = 0) {
			GameObject go = new GameObject(name);
			if (parent != null) {
				go.transform.parent = parent.transform;
			}
			// The position is local: with a parent, x and y are offsets from it, and without one
			// they are world coordinates.
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		/// <summary>
		/// Adds T (or takes the one [RequireComponent] added) and sets its inspector values.
		/// </summary>
		public static GameObject Add<T>(this GameObject go, Action<T> set = null) where T : Component {
			// An existing component is reused, so a second Add of the same type edits that
			// component instead of adding another. The Dido prefab relies on this when it calls
			// Box and then Add<BoxCollider>.
			T component = go.GetComponent<T>() ?? go.AddComponent<T>();
			if (set != null) {
				set(component);
			}
			return go;
		}

		public static GameObject Tagged(this GameObject go, string tag, int layer = 0) {
			go.tag = tag;
			go.layer = layer;
			return go;
		}

		public static Sprite Blank(string name, float width = 64, float height = 64) {
			// The pivot is the centre and one pixel equals one world unit, so a 64 × 64 sprite
			// covers 64 × 64 units around the object's position.
			return Sprite.Create(new Texture2D((int)width, (int)height) { name = name }, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 1);
		}

		public static AudioClip Clip(string path) { return Resources.Load<AudioClip>(path); }

		public static GameObject Picture(this GameObject go, float width = 64, float height = 64) {
			return go.Add<SpriteRenderer>(r => r.sprite = Blank(go.name, width, height));
		}

		public static GameObject Box(this GameObject go, float width, float height, bool trigger = true) {
			return go.Add<BoxCollider>(b => {
				b.size = new Vector3(width, height, 1);
				b.isTrigger = trigger;
			});
		}

		/// <summary>
		/// A Spine-animated object: its skeleton draws through a MeshRenderer.
		/// </summary>
		public static GameObject Animated(this GameObject go, string animation = null) {
			return go.Add<MeshRenderer>().Add<SkeletonAnimation>(s => {
				s.AnimationName = animation;
				s.loop = true;
			});
		}

		/// <summary>
		/// A clickable 80 x 80 button with the sprites of its states.
		/// </summary>
		public static GameObject Button(string name, float x, float y, GameObject parent, string tag = "Untagged", float z = 0) {
			return Node(name, x, y, parent, z).Tagged(tag).Picture(80, 80).Box(80, 80, false);
		}

		public static GameObject States(this GameObject go) {
			return go.Add<ButtonState>(b => {
				b.normal = Blank(go.name);
				b.pressed = Blank(go.name + "_pressed");
				b.disabled = Blank(go.name + "_disabled");
			});
		}

		public static GameObject Label(string name, float x, float y, GameObject parent) {
			return Node(name, x, y, parent).Add<MeshRenderer>().Add<TextMesh>();
		}

		public static Number Digits(string name, float x, float y, GameObject parent) {
			Number number = Node(name, x, y, parent).Picture(15, 20).AddComponent<Number>();
			number.Size = 15;
			number.isdraw = true;
			number.pics = Sprites("GUI/Number/", 10);
			return number;
		}

		public static Sprite[] Sprites(string path, int count) {
			Sprite[] sprites = new Sprite[count];
			for (int i = 0; i < count; i++) {
				sprites[i] = Resources.Load<Sprite>(path + i);
			}
			return sprites;
		}

		/// <summary>
		/// Fills all three entries with the same value, so Levels(150) gives {150, 150, 150}.
		/// </summary>
		public static float[] Levels(float value) { return new[] { value, value, value }; }
	}
}
