/*
 * Plays named sounds through the multimedia library, scaling each by the global sound volume and
 * throttling rapid replays. SoundMap maps a sound name to the time in milliseconds it was last
 * played and also serves as the list of preloaded names. Looping is done by hand: sounds played
 * with loop are created non-looping and kept in LoopingSoundList, and Tick, which must be called
 * regularly, restarts any that have stopped. Stop, StopAll and Dispose remove sounds from that
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using Delta.ContentSystem;
using Delta.Engine;
using static Delta.Engine.Settings;
using Delta.Multimedia;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.Engine {
	internal static class Sound {
		private const long MinimumReplayTime = 200;

		private static Dictionary<string, long> soundMap;
		private static List<Delta.Multimedia.Sound> loopingSoundList;

		public static int Count {
			get { return SoundMap.Count; }
		}

		private static Dictionary<string, long> SoundMap {
			get {
				if (soundMap == null) {
					soundMap = new Dictionary<string, long>();
				}
				return soundMap;
			}
		}

		private static List<Delta.Multimedia.Sound> LoopingSoundList {
			get {
				if (loopingSoundList == null) {
					loopingSoundList = new List<Delta.Multimedia.Sound>();
				}
				return loopingSoundList;
			}
		}

		public static void Tick() {
			foreach (Delta.Multimedia.Sound sound in LoopingSoundList) {
				if (sound.State == MediaState.Stopped) {
					sound.Play();
				}
			}
		}

		public static Delta.Multimedia.Sound Play(string sound) {
			return Play(sound, 1, false);
		}

		public static Delta.Multimedia.Sound Play(string sound, float volume) {
			return Play(sound, volume, false);
		}

		public static Delta.Multimedia.Sound Play(string sound, float volume, bool loop) {
			return Play(sound, volume, loop, 1);
		}

		/// <summary>
		/// Returns null when sound is disabled, the name is empty, either volume is not positive,
		/// or a non-looping sound was played less than MinimumReplayTime ms ago. Final volume is
		/// volume times Setup.SoundVolume, e.g. 0.5 * 0.8 = 0.4.
		/// </summary>
		public static Delta.Multimedia.Sound Play(string sound, float volume, bool loop, float pitch) {
			if (!Debug.IsSoundEnabled) {
				return null;
			}
			if (sound == "") {
				return null;
			}
			float totalVolume = Setup.SoundVolume;
			if (volume <= 0 || totalVolume <= 0) {
				return null;
			}
			long lastPlayTime = -MinimumReplayTime;
			SoundMap.TryGetValue(sound, out lastPlayTime);
			if (Time.Milliseconds - lastPlayTime <= MinimumReplayTime && !loop) {
				return null;
			}

			Delta.Multimedia.Sound soundObject = Delta.Multimedia.Sound.Create(sound);
			if (soundObject != null) {
				soundObject.Volume = volume * totalVolume;
				soundObject.Looping = false;
				soundObject.Pitch = pitch;
				if (loop) {
					LoopingSoundList.Add(soundObject);
				}
				soundObject.Play();
			}
			// The time is recorded even if the sound could not be created, so a failed name is
			// throttled too.
			SoundMap[sound] = Time.Milliseconds;
			return soundObject;
		}

		public static void Stop(Delta.Multimedia.Sound soundToStop) {
			if (soundToStop != null) {
				soundToStop.Stop();
				LoopingSoundList.Remove(soundToStop);
			}
		}

		public static void StopAll(List<string> ruleoutList) {
			// Copied first because Stop removes entries from LoopingSoundList during the loop;
			// sounds whose Name is in ruleoutList keep playing.
			Delta.Multimedia.Sound[] list = new Delta.Multimedia.Sound[LoopingSoundList.Count];
			LoopingSoundList.CopyTo(list);
			for (int i = 0; i < list.Length; i++) {
				bool proceed = true;
				if (ruleoutList != null && ruleoutList.Contains(list[i].Name)) {
					proceed = false;
				}
				if (proceed) {
					Stop(list[i]);
				}
			}
		}

		public static void StopAll() {
			StopAll(null);
		}

		public static void SetVolume(Delta.Multimedia.Sound sound, float volume) {
			sound.Volume = volume * Setup.SoundVolume;
		}

		public static void Load(string soundName) {
			if (!Debug.IsSoundEnabled) {
				return;
			}
			if (!string.IsNullOrEmpty(soundName) && !SoundMap.ContainsKey(soundName)) {
				Delta.Multimedia.Sound.Create(soundName);// Preload
				// Stored as -MinimumReplayTime so the first Play of a preloaded sound passes the
				// replay check.
				SoundMap.Add(soundName, -MinimumReplayTime);
			}
		}
		
		public static float GetVolume(Vector sourcePosition, Vector destinationPosition) {
			return GetVolume(Vector.Distance(sourcePosition, destinationPosition));
		}
		
		/// <summary>
		/// Full volume up to distance 10, then falling linearly to 0 at 45; distance 27.5 gives 1 -
		/// 17.5 / 35 = 0.5.
		/// </summary>
		public static float GetVolume(float distance) {
			if (distance < 10) {
				distance = 0;
			} else {
				distance -= 10;
			}
			return MathHelper.Clamp(1 - distance / 35);
		}

		public static List<string> GetPreloadList() {
			return SoundMap.Keys.ToList();
		}

		public static void Dispose(string soundName) {
			if (SoundMap.ContainsKey(soundName)) {
				Delta.Multimedia.Sound.DisposeSound(soundName);
				SoundMap.Remove(soundName);
				Delta.Multimedia.Sound toRemove = null;
				// Only the first looping sound with this name is stopped and dropped from the
				// list.
				foreach (Delta.Multimedia.Sound loopingSound in LoopingSoundList) {
					if (loopingSound.Name == soundName) {
						loopingSound.Stop();
						toRemove = loopingSound;
						break;
					}
				}
				if (toRemove != null) {
					LoopingSoundList.Remove(toRemove);
				}
			} else {
				Log.Warning("Trying to remove the sound '" + soundName + "', that is not in the preloading list.");
			}
		}
		
		public static void DisposeAll() {
			// Errors while disposing are swallowed so both collections are still cleared.
			try {
				foreach (string soundName in SoundMap.Keys) {
					Delta.Multimedia.Sound.DisposeSound(soundName);
				}
			} catch {}
			SoundMap.Clear();
			LoopingSoundList.Clear();
		}
	}
}
