using Delta.Utilities.Helpers;
using Delta.Utilities.Datatypes;
using Delta.Multimedia;
using Delta.ContentSystem;
using Delta.Engine;

namespace SoulcraftArena.Engine
{
    /// <summary>
    /// Provides support for background music.
    /// </summary>
    static class Music
    {
        /// <summary>
        /// Only one track is tracked at a time; Play stops the previous one before creating the
        /// next.
        /// </summary>
        static Delta.Multimedia.Music playingMusic = null;
        public static Delta.Multimedia.Music PlayingMusic
        { 
            get
            {
                return playingMusic;
            }
        }

        /// <summary>
        /// Plays a Music.
        /// </summary>
        ///<param name="music">The name of the music file</param>
        public static Delta.Multimedia.Music Play(string music)
        {
            return Play(music, 1);
        }

        /// <summary>
        /// Plays a Music.
        /// </summary>
        ///<param name="music">The name of the music file</param>
        ///<param name="volume">The volume of the music</param>
        public static Delta.Multimedia.Music Play(string music, float volume)
        {
            // Only the empty string is caught here; other names go straight to Create.
            if (music == "")
            {
                Log.Warning("The music name is empty. Please check this!");
                return null;
            }

            // A zero volume or a muted setting returns null without stopping the current track, so
            // any earlier music keeps playing.
            if (volume <= 0 || Setup.MusicVolume <= 0)
            {
                return null;
            }

            if (playingMusic != null)
            {
                playingMusic.Stop();
            }

            // If Create returns null, the old track has already been stopped and PlayingMusic
            // becomes null.
            playingMusic = Delta.Multimedia.Music.Create(music);
            if (playingMusic != null)
            {
                // The effective volume is the product of the two, e.g. 0.5 * 0.8 = 0.4.
                playingMusic.Volume = volume * Setup.MusicVolume;
                playingMusic.Looping = true;
                playingMusic.Play();
            }
            return playingMusic;
        }

        /// <summary>
        /// Pauses the playing music.
        /// </summary>
        public static void Pause()
        {
            // Pausing keeps the reference, so Resume can play the same track again.
            Pause(playingMusic);
        }

        /// <summary>
        /// Pauses a music.
        /// </summary>
        ///<param name="musicToPause">The music to pause.</param>
        public static void Pause(Delta.Multimedia.Music musicToPause)
        {
            if (musicToPause != null)
            {
                musicToPause.Pause();
            }
        }

        /// <summary>
        /// Resumes music playing.
        /// </summary>
        public static void Resume()
        {
            if (playingMusic != null)
            {
                playingMusic.Play(); // Because of an bug with XNA, just calling play.
            }
        }

        /// <summary>
        /// Stops the playing music.
        /// </summary>
        public static void Stop()
        {
            // Clearing the reference makes Pause and Resume do nothing until the next Play.
            Stop(playingMusic);
            playingMusic = null;
        }

        /// <summary>
        /// Stops a music.
        /// </summary>
        ///<param name="musicToStop">The music to stop.</param>
        public static void Stop(Delta.Multimedia.Music musicToStop)
        {
            if (musicToStop != null)
            {
                musicToStop.Stop();
            }
        }

        /// <summary>
        /// Sets the volume of the playing music.
        /// </summary>
        /// <param name="volume">The volume as value from 0 to 1.</param>
        public static void SetVolume(float volume)
        {
            // The clamped value is applied as is, without Setup.MusicVolume. The overload that
            // takes a music multiplies by it instead.
            volume = MathHelper.Clamp(volume, 0f, 1f);
            if (playingMusic != null)
            {
                playingMusic.Volume = volume;
            }
        }

        /// <summary>
        /// Sets the volume of a music.
        /// </summary>
        /// <param name="music">The music.</param>
        /// <param name="volume">The volume as value from 0 to 1.</param>
        public static void SetVolume(Delta.Multimedia.Music music, float volume)
        {
            if (music != null)
            {
                music.Volume = volume * Setup.MusicVolume;
            }
        }

        /// <summary>
        /// Gets the music volume.
        /// </summary>
        /// <param name="sourcePosition">The source position where the sound was played.</param>
        /// <param name="destinationPosition">The destination position, for example the position of the player.</param>
        /// <returns>The volume to use.</returns>
        public static float GetVolume(Vector sourcePosition, Vector destinationPosition)
        {
            return GetVolume(Vector.Distance(sourcePosition, destinationPosition));
        }

        /// <summary>
        /// Gets the music volume.
        /// </summary>
        /// <param name="distance">The distance source position of the music and the listener position.</param>
        /// <returns>The volume to use.</returns>
        public static float GetVolume(float distance)
        {
            // Volume falls off linearly over 25 units and is clamped: a distance of 10 gives 0.6,
            // and 25 or more gives 0.
            return MathHelper.Clamp(1f - distance / 25f);
        }

        public static void Dispose(Delta.Multimedia.Music musicToDispose)
        {
            if (musicToDispose != null)
            {
                // Nulling the parameter only clears this local copy. Callers, including
                // PlayingMusic, keep their own reference to the disposed music.
                musicToDispose.Dispose();
                musicToDispose = null;
            }
        }
    }
}
