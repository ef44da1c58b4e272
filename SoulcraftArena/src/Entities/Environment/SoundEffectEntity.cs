// Delta
using Delta.Engine;
using Delta.Multimedia;
using Delta.Rendering.Cameras;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.Entities.Environment
{
    /// <summary>
    /// A sound effect entity, whitch is delayed with random delays and has sound distance calculation
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    public class SoundEffectEntity : BaseEntity
    {
        #region fields

        public string SoundName;        // the name of the sound
        public float Radius;            // the entire radius of the sound
        public float Volume;            // the generel wolume of the sound
        public bool Looping;            // is the sound effect looping forever, because of the following uprising random delay times
        public float MinimumRandomDelay;    // the minimum random delay time in seconds
        public float MaximumRandomDelay;    // the maximum random delay time in seconds

        private float startTime;        // current timer for random sound effect delay
        private float soundLength;      // lenght of the sound
        /// <summary>
        /// Null until Play is called, and Tick reads its volume, so Play must come before the first
        /// Tick.
        /// </summary>
        Sound Sound;                    // the sound handle
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Constructor
        /// </summary>
        public SoundEffectEntity() : this("", Vector.Zero, 0, 0, false, 0, 0)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SoundEffectEntity(string setSoundName, Vector setPosition, float setRadius, float setVolume,
                                 bool setLooping, float setMinimumRandomDelay, float setMaximumRandomDelay) :
            base(setPosition, Vector.Zero)
        {
            SoundName = setSoundName; 
            Position = setPosition;
            Radius = setRadius;
            Volume = setVolume;
            Looping = setLooping;
            MinimumRandomDelay = setMinimumRandomDelay;
            MaximumRandomDelay = setMaximumRandomDelay;

            soundLength = 0.0f;
            startTime = 0.0f;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Start Playing the Soundeffect
        /// </summary>
        public void Play()
        {
            Sound = Engine.Sound.Play(SoundName, Volume);
            soundLength = Sound.Length;
        }

        /// <summary>
        /// Update the effect entity
        /// </summary>
        public override void Tick()
        {
            // update volume level depending on camera to sound distance
            float focusDistance = (Position - BaseCamera.Current.Position).Length / Radius;
            focusDistance = MathHelper.Min(focusDistance, 1.0f);
            // Volume falls linearly from full at the source to silence at the radius; at 5 units
            // of a 20 radius with Volume 0.8 this gives 0.6.
            focusDistance = 1.0f - focusDistance;
            focusDistance *= Volume;
            Sound.Volume = focusDistance;

            // update looping
            if (Looping == true)
            {
                startTime += Time.TickDelta;
                // The sound restarts once its length has passed; MinimumRandomDelay and
                // MaximumRandomDelay are not used for this.
                if (startTime > soundLength)
                {
                    Sound.Stop();
                    Sound.Play();
                    startTime = 0.0f;
                }
            }
        }

        /// <summary>
        /// Render-function
        /// </summary>
        public override void Render()
        {
        }

        /// <summary>
        /// Unload-function
        /// </summary>
        public override void Unload()
        {
        }

        /// <summary>
        /// Gets the needed data, that have to be loaded for this enitity.
        /// </summary>
        public override void GetPreloadData(Engine.LowLevelPreloadData data)
        {
            base.GetPreloadData(data);
            data.AddSound(SoundName);
        }
        #endregion
    }
}
