// Stand-in for the Spine runtime (Spine.AnimationState, TrackEntry, Animation, Skeleton, Bone) and
// its Unity component SkeletonAnimation. The skeleton art is missing: a skeleton has no bones and
// every animation lasts one second.
using System.Collections.Generic;
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour {
	/// <summary>
	/// The animation that track 0 starts with, as set in the inspector.
	/// </summary>
	public string AnimationName;
	public bool loop;
	public float timeScale = 1;

	public Spine.AnimationState state = new Spine.AnimationState();
	public Spine.Skeleton skeleton = new Spine.Skeleton();

	void Awake() {
		if (!string.IsNullOrEmpty(AnimationName)) {
			state.SetAnimation(0, AnimationName, loop);
		}
	}
}

namespace Spine {
	public class Animation {
		public readonly string name;
		public readonly float duration = 1f;

		public Animation(string name) { this.name = name; }
	}

	public class TrackEntry {
		public readonly Animation animation;
		public readonly bool loop;
		public readonly float delay;
		/// <summary>
		/// The entry queued to play after this one.
		/// </summary>
		public TrackEntry next;

		public TrackEntry(Animation animation, bool loop, float delay) {
			this.animation = animation;
			this.loop = loop;
			this.delay = delay;
		}
	}

	public class AnimationState {
		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		public float TimeScale = 1;

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) {
			return tracks[trackIndex] = new TrackEntry(new Animation(animationName), loop, 0);
		}

		/// <summary>
		/// Queues the animation after the track's last entry, or starts it on an empty track.
		/// </summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) {
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null) {
				return tracks[trackIndex] = new TrackEntry(new Animation(animationName), loop, delay);
			}
			while (last.next != null) {
				last = last.next;
			}
			return last.next = new TrackEntry(new Animation(animationName), loop, delay);
		}

		public TrackEntry GetCurrent(int trackIndex) {
			TrackEntry entry;
			return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
		}
	}

	public class Bone {
		public float worldX, worldY;
	}

	public class SkeletonData {
		public readonly List<Animation> Animations = new List<Animation>();
	}

	public class Skeleton {
		public readonly SkeletonData Data = new SkeletonData();
		public float a = 1;

		/// <summary>
		/// The art is missing, so no bone is found.
		/// </summary>
		public Bone FindBone(string boneName) { return null; }
	}
}
