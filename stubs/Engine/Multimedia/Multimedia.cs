// Stand-in for the Delta engine's sound and music: play state, volume and looping are kept, no audio is output.
using System.Diagnostics;

namespace Delta.Multimedia
{
	public enum MediaState
	{
		Stopped,
		Playing,
		Paused,
	}

	/// <summary>
	/// A sound by content name. What the project doesn't ship is a blank sound of no length: once
	/// played it is over at once, unless it loops.
	/// </summary>
	public class Sound
	{
		private readonly Stopwatch playTime = new Stopwatch();
		private MediaState state;

		private Sound(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
		public float Length => 0;
		public float Volume { get; set; } = 1;
		public float Pitch { get; set; }
		public bool Looping { get; set; }

		public MediaState State =>
			state == MediaState.Playing && !Looping && playTime.Elapsed.TotalSeconds >= Length ? MediaState.Stopped : state;

		public static Sound Create(string name) => new Sound(name);

		/// <summary>Frees the loaded data of a sound (a blank sound holds none).</summary>
		public static void DisposeSound(string name) { }

		public void Play()
		{
			state = MediaState.Playing;
			playTime.Restart();
		}

		public void Stop()
		{
			state = MediaState.Stopped;
			playTime.Reset();
		}
	}

	/// <summary>A music track by content name.</summary>
	public class Music
	{
		private Music(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
		public float Volume { get; set; } = 1;
		public bool Looping { get; set; }
		public MediaState State { get; private set; }

		public static Music Create(string name) => new Music(name);

		public void Play() => State = MediaState.Playing;
		public void Pause() => State = MediaState.Paused;
		public void Stop() => State = MediaState.Stopped;
		public void Dispose() => Stop();
	}
}
