// Stand-in for the Delta engine's sound and music: sound play state, volume and looping are kept, no audio is output.
namespace Delta.Multimedia
{
	public enum MediaState
	{
		Stopped,
		Playing,
	}

	/// <summary>
	/// A sound by content name. What the project doesn't ship is a blank sound of no length: once
	/// played it is over at once, unless it loops.
	/// </summary>
	public class Sound
	{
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

		public MediaState State => Looping ? state : MediaState.Stopped;

		public static Sound Create(string name) => new Sound(name);

		/// <summary>Frees the loaded data of a sound (a blank sound holds none).</summary>
		public static void DisposeSound(string name) { }

		public void Play() => state = MediaState.Playing;
		public void Stop() => state = MediaState.Stopped;
	}

	/// <summary>A music track by content name; nothing is played.</summary>
	public class Music
	{
		private Music() { }

		public float Volume { get; set; } = 1;
		public bool Looping { get; set; }

		public static Music Create(string name) => new Music();

		public void Play() { }
		public void Pause() { }
		public void Stop() { }
		public void Dispose() { }
	}
}
