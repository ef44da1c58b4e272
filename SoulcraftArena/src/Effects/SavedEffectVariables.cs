namespace SoulcraftArena.Effects
{
    using System.ComponentModel;
    using Delta.Rendering.Effects;
    using Delta.Rendering.Effects.Modifiers;
    using Delta.Rendering.Effects.Emitters;
    using Delta.Rendering.Enums;
    using Delta.Utilities;
    using Delta.Utilities.Datatypes;
    using Delta.Utilities.Xml;
    using Delta.Rendering.Basics.Materials;
    using Delta.Rendering.Models;
    using System.Globalization;

    /// <summary>Contains all options the emitter has.</summary>
    public class SavedEffectVariables : IXmlSavable
    {
        #region Private Const Strings

        /// <summary>XML identifier for the effect node type.</summary>
        private const string EffectKeyword = "Effect";

        /// <summary>XML identifier for the emitter node type.</summary>
        private const string EmitterKeyword = "Emitter";

        /// <summary>XML identifier for emitter name property.</summary>
        private const string EmitterNameProperty = "EmitterName";

        /// <summary>XML identifier for position property.</summary>
        private const string PositionProperty = "Position";

        /// <summary>XML identifier for num particles property.</summary>
        private const string NumParticlesProperty = "NumParticles";

        /// <summary>XML identifier for start delay property.</summary>
        private const string StartDelayProperty = "StartDelay";

        /// <summary>XML identifier for material name property.</summary>
        private const string MaterialNameProperty = "MaterialName";

        /// <summary>XML identifier for mesh name property.</summary>
        private const string MeshNameProperty = "MeshName";

        /// <summary>XML identifier for the mesh animation.</summary>
        private const string AnimationFileProperty = "AnimationFile";

        /// <summary>XML identifier for the mesh animation name.</summary>
        private const string AnimationNameProperty = "AnimationName";

        /// <summary>XML identifier for life time min property.</summary>
        private const string LifeTimeMinProperty = "LifeTimeMin";

        /// <summary>XML identifier for life time max property.</summary>
        private const string LifeTimeMaxProperty = "LifeTimeMax";

        /// <summary>XML identifier for width min property.</summary>
        private const string WidthMinProperty = "WidthMin";

        /// <summary>XML identifier for width max property.</summary>
        private const string WidthMaxProperty = "WidthMax";

        /// <summary>XML identifier for height min property.</summary>
        private const string HeightMinProperty = "HeightMin";

        /// <summary>XML identifier for height max property.</summary>
        private const string HeightMaxProperty = "HeightMax";

        /// <summary>XML identifier for size min property.</summary>
        private const string SizeMinProperty = "SizeMin";

        /// <summary>XML identifier for size max property.</summary>
        private const string SizeMaxProperty = "SizeMax";

        /// <summary>XML identifier for start rotation (per particle) min property.</summary>
        private const string StartRotationMinProperty = "StartRotationMin";

        /// <summary>XML identifier for start rotation (per particle) max property.</summary>
        private const string StartRotationMaxProperty = "StartRotationMax";

        /// <summary>XML identifier for run time rotation start property.</summary>
        private const string RunTimeRotationStartProperty = "RunTimeRotationStartProperty";

        /// <summary>XML identifier for run time rotation end property.</summary>
        private const string RunTimeRotationEndProperty = "RunTimeRotationEndProperty";

        /// <summary>XML identifier for spawn delay property.</summary>
        private const string SpawnDelayProperty = "SpawnDelay";

        /// <summary>XML identifier for spawn velocity min property.</summary>
        private const string SpawnVelocityMinProperty = "SpawnVelocityMin";

        /// <summary>XML identifier for spawn velocity max property.</summary>
        private const string SpawnVelocityMaxProperty = "SpawnVelocityMax";

        /// <summary>XML identifier for spawn velocity graph x property.</summary>
        private const string VelocityGraphXProperty = "VelocityGraphX";

        /// <summary>XML identifier for spawn velocity graph y property.</summary>
        private const string VelocityGraphYProperty = "VelocityGraphY";

        /// <summary>XML identifier for spawn velocity graph z property.</summary>
        private const string VelocityGraphZProperty = "VelocityGraphZ";

        /// <summary>XML identifier for billboard mode property.</summary>
        private const string BillboardModeProperty = "BillboardMode";

        /// <summary>XML identifier for animation speed property.</summary>
        private const string AnimationSpeedProperty = "AnimationSpeed";

        /// <summary>XML identifier for color red property.</summary>
        private const string ColorRedProperty = "ColorRed";

        /// <summary>XML identifier for color green property.</summary>
        private const string ColorGreenProperty = "ColorGreen";

        /// <summary>XML identifier for color blue property.</summary>
        private const string ColorBlueProperty = "ColorBlue";

        /// <summary>XML identifier for color alpha property.</summary>
        private const string ColorAlphaProperty = "ColorAlpha";

        /// <summary>XML identifier for fade start property.</summary>
        private const string FadeStartProperty = "FadeStart";

        /// <summary>XML identifier for fade middle property.</summary>
        private const string FadeMiddleProperty = "FadeMiddle";

        /// <summary>XML identifier for fade end property.</summary>
        private const string FadeEndMaxProperty = "FadeEnd";

        /// <summary>XML identifier for graph alpha property.</summary>
        private const string AlphaGraphProperty = "AlphaGraph";

        /// <summary>XML identifier for graph red property.</summary>
        private const string RedGraphProperty = "RedGraph";

        /// <summary>XML identifier for graph green property.</summary>
        private const string GreenGraphProperty = "GreenGraph";

        /// <summary>XML identifier for graph blue property.</summary>
        private const string BlueGraphProperty = "BlueGraph";

        /// <summary>XML identifier for spawn once property.</summary>
        private const string SpawnOnceProperty = "SpawnOnce";

        /// <summary>XML identifier for spawn offset property.</summary>
        private const string SpawnOffsetProperty = "SpawnOffset";

        /// <summary>XML identifier for spawn z offset property.</summary>
        private const string SpawnZOffsetProperty = "SpawnZOffset";

        /// <summary>XML identifier for spawn ignore offset property.</summary>
        private const string SpawnIgnoreOffsetProperty = "SpawnIgnoreOffset";

        /// <summary>XML identifier for gravity property.</summary>
        private const string GravityProperty = "GravityProperty";

        /// <summary>XML identifier for movement rotation property.</summary>
        private const string MovementRotationProperty = "MovementRotationProperty";

        /// <summary>XML identifier for relative movement property.</summary>
        private const string RelativeMovementProperty = "RelativeMovement";

        /// <summary>XML identifier for physical movement property.</summary>
        private const string PhysicalMovementProperty = "PhysicalMovement";

        /// <summary>XML identifier for physics shape type property.</summary>
        private const string PhysicsShapeTypeProperty = "PhysicsShapeType";

        /// <summary>XML identifier for mass property.</summary>
        private const string MassProperty = "MassMovement";

        /// <summary>XML identifier for friction property.</summary>
        private const string FrictionProperty = "Friction";

        /// <summary>XML identifier for restitution property.</summary>
        private const string RestitutionProperty = "Restitution";

        /// <summary>XML identifier for cast to ground property.</summary>
        private const string CastToGroundProperty = "CastToGround";

        /// <summary>XML identifier for user own material per particle property.</summary>
        private const string UseOwnMaterialPerParticleProperty = "UseOwnMaterialPerParticle";

        /// <summary>XML identifier for size graph property.</summary>
        private const string SizeGraphProperty = "SizeGraph";

        /// <summary>XML identifier for width graph property.</summary>
        private const string WidthGraphProperty = "WidthGraph";

        /// <summary>XML identifier for height graph property.</summary>
        private const string HeightGraphProperty = "HeightGraph";

        /// <summary>XML identifier for size to physical factor property.</summary>
        private const string SizeToPhysicalFactorProperty = "SizeToPhysicalFactor";

        /// <summary>XML identifier for random size factor min property.</summary>
        private const string RandomSizeFactorMinProperty = "RandomSizeFactorMin";

        /// <summary>XML identifier for random size factor max property.</summary>
        private const string RandomSizeFactorMaxProperty = "RandomSizeFactorMax";

        /// <summary>XML identifier for random rotation speed factor min property.</summary>
        private const string RandomRotationSpeedFactorMinProperty = "RandomRotationSpeedFactorMin";

        /// <summary>XML identifier for random rotation speed factor max property.</summary>
        private const string RandomRotationSpeedFactorMaxProperty = "RandomRotationSpeedFactorMax";

        /// <summary>XML identifier for rotation per axis property.</summary>
        private const string RotationPerAxisProperty = "RotationAxis";

        /// <summary>XML identifier for initial rotation property.</summary>
        private const string InitialRotationProperty = "InitialRotation";

        /// <summary>XML identifier for animation frame property.</summary>
        private const string AnimationFrameProperty = "AnimationFrame";
        #endregion

        #region Private Variables

        /// <summary>Emitter name.</summary>
        private string emitterName;

        /// <summary>Position of the emitter.</summary>
        private Vector position;

        /// <summary>Max number of particles.</summary>
        private int maxNumParticles;

        /// <summary>Start delay of the emitter.</summary>
        private float startDelay;

        /// <summary>Name of the material.</summary>
        private string materialName;

        /// <summary>Name of the mesh model.</summary>
        private string meshName;

        private string meshAnimationFile;
        private string meshAnimationName;

        /// <summary>Life time of the particles.</summary>
        private Range lifeTime;

        /// <summary>Width of the particles.</summary>
        private Range width;

        /// <summary>Height of the particles.</summary>
        private Range height;

        /// <summary>Initial rotation per axis.</summary>
        private Vector initialRotationPerAxis;

        /// <summary>Rotation per axis.</summary>
        private Vector perAxisRotation;

        /// <summary>Rotation of the particles at spawn.</summary>
        private Range startRotation;

        /// <summary>Rotation while the particles are alive.</summary>
        private Range runTimeRotation;

        /// <summary>Spawn delay.</summary>
        private float spawnDelay;

        /// <summary>Minimum spawn velocity.</summary>
        private Vector spawnVelocityMin;

        /// <summary>Maximum spawn velocity.</summary>
        private Vector spawnVelocityMax;

        /// <summary>Size of the particles.</summary>
        private Range size;

        /// <summary>Billboard mode of the particles.</summary>
        private BillboardMode billboardMode;

        /// <summary>Animation speed of the particles.</summary>
        private int animationSpeed;

        /// <summary>Current animation frame.</summary>
        private int animationFrame;

        /// <summary>Blend color of the particles.</summary>
        private Color blendColor;

        /// <summary>Values used for fading.</summary>
        private float[] fadeValues = new float[3];

        /// <summary>True if the effect should only be played once.</summary>
        private bool spawnOnce;

        /// <summary>Radius in which new particles are spawned.</summary>
        private float spawnOffset;

        /// <summary>Z offset to apply to spawned particles.</summary>
        private float spawnZOffset;

        /// <summary>Radius in which no particles should be spawned.</summary>
        private float spawnIgnoreOffset;

        /// <summary>Gravity of the particles.</summary>
        private Vector gravity;

        /// <summary>True if the particles should rotate according to their movement.</summary>
        private bool movementRotation;

        /// <summary>True if the particles should be relative to the emitters start position.</summary>
        private bool relativeMovement;

        /// <summary>True if particles will get collision and physics.</summary>
        private bool physicalMovement;

        /// <summary>Stores the current physics shape.</summary>
        private ParticlePhysicsShape physicsShapeType;

        /// <summary>Mass of the particles.</summary>
        private float mass;

        /// <summary>Friction of the particles.</summary>
        private float friction;

        /// <summary>Restitution of the particles.</summary>
        private float restitution;

        /// <summary>Should we cast new particles onto the terrain/ground?</summary>
        private bool castToGround;
        #endregion

        #region Public Properties
        #region General variables
        /// <summary>Gets or sets the name the emitter.</summary>
        [Browsable(false)]
        [Category("General")]
        [ReadOnly(true)]
        [Description("The emitter name, it is only used to more easily know what emitter is what in the editor")]
        public string EmitterName
        {
            get
            {
                return emitterName;
            }

            set
            {
                emitterName = value;
            }
        }

        /// <summary>Gets or sets the position of the emitter.</summary>
        [Category("Position")]
        [DisplayName("Postion")]
        [Description("Offset position of the emitter, from where the effect is place.")]
        public Vector Position
        {
            get
            {
                return position;
            }

            set
            {
                position = value;
            }
        }

        /// <summary>Gets or sets the maximum number of particles.</summary>
        [DisplayName("Max Num Particles")]
        [Description("Max number of particles that are able to be spawned at once.")]
        public int MaxNumParticles
        {
            get
            {
                return maxNumParticles;
            }

            set
            {
                maxNumParticles = value;
            }
        }

        /// <summary>Gets or sets the start delay of the emitter.</summary>
        [Category("Timers")]
        [DisplayName("Start Delay")]
        [Description("The delay before this emitter starts spawning new particles.")]
        public float StartDelay
        {
            get
            {
                return startDelay;
            }

            set
            {
                startDelay = value;
            }
        }

        /// <summary>Gets or sets the name of the material.</summary>
        [DisplayName("Material Name")]
        [Description("The name of the texture you want to use, must be in content. Note: If MeshName is set, this will be ignored")]
        public string MaterialName
        {
            get
            {
                return materialName;
            }

            set
            {
                materialName = value;
            }
        }

        /// <summary>Gets or sets the name of the mesh.</summary>
        [DisplayName("Mesh Name")]
        [Description("The name of the mesh you want to use, must be in content. Note: If this is set, material will be ignored")]
        public string MeshName
        {
            get
            {
                return meshName;
            }

            set
            {
                meshName = value;
            }
        }

        [DisplayName("Mesh Animation File")]
        [Description("The name of the mesh animation meta info used for  animating the given mesh")]
        public string MeshAnimationFile
        {
            get
            {
                return meshAnimationFile;
            }

            set
            {
                meshAnimationFile = value;
            }
        }

        [DisplayName("Mesh Animation")]
        [Description("The name of the animation to play in this effect")]
        public string MeshAnimationName
        {
            get
            {
                return meshAnimationName;
            }

            set
            {
                meshAnimationName = value;
            }
        }
        #endregion

        #region Timers
        /// <summary>Gets or sets the minimum life time of the particles.</summary>
        [Category("Timers")]
        [DisplayName("Lifetime min")]
        [Description("Minimum lifetime, the life of the particles is random between min and max")]
        public float LifeTimeMin
        {
            get
            {
                return lifeTime.Start;
            }

            set
            {
                lifeTime.Start = value;
            }
        }

        /// <summary>Gets or sets the maximum life time of the particles.</summary>
        [Category("Timers")]
        [DisplayName("Lifetime max")]
        [Description("Maximum lifetime, the life of the particles is random between min and max")]
        public float LifeTimeMax
        {
            get
            {
                return lifeTime.End;
            }

            set
            {
                lifeTime.End = value;
            }
        }
        #endregion

        #region Width/Height
        /// <summary>Gets or sets the minimum width of the particles.</summary>
        [Category("Height/Width")]
        [DisplayName("Width min")]
        [Description("Width of the particle, only used if Size (min and max) is 0.")]
        public float WidthMin
        {
            get
            {
                return width.Start;
            }

            set
            {
                width.Start = value;
            }
        }

        /// <summary>Gets or sets the maximum width of the particles.</summary>
        [Category("Height/Width")]
        [DisplayName("Width max")]
        [Description("Width of the particle, only used if Size (min and max) is 0.")]
        public float WidthMax
        {
            get
            {
                return width.End;
            }

            set
            {
                width.End = value;
            }
        }

        /// <summary>Gets or sets the minimum height of the particles.</summary>
        [Category("Height/Width")]
        [DisplayName("Height min")]
        [Description("Height of the particle, only used if Size (min and max) is 0.")]
        public float HeightMin
        {
            get
            {
                return height.Start;
            }

            set
            {
                height.Start = value;
            }
        }

        /// <summary>Gets or sets the maximum height of the particles.</summary>
        [Category("Height/Width")]
        [DisplayName("Height Max")]
        [Description("Height of the particle, only used if Size (min and max) is 0.")]
        public float HeightMax
        {
            get
            {
                return height.End;
            }

            set
            {
                height.End = value;
            }
        }
        /// <summary>Minimum random size factor of the spawned particles.</summary>
        [Category("Height/Width")]
        [DisplayName("Random size factor minimum")]
        [Description("Will be multiplied onto size")]
        public float RandomSizeFactorMin { get; set; }

        /// <summary>Maximum random size factor of the spawned particles.</summary>
        [Category("Height/Width")]
        [DisplayName("Random size factor maximum")]
        [Description("Will be multiplied onto size")]
        public float RandomSizeFactorMax { get; set; }
        #endregion

        #region Rotation
        /// <summary>Gets or sets the initial rotation, to be applied to the model.</summary>
        [Category("Rotation")]
        [DisplayName("Initial Rotation")]
        [Description("Rotation that is applied to the model before any animation..")]
        public Vector InitialRotationPerAxis
        {
            get
            {
                return initialRotationPerAxis;
            }

            set
            {
                initialRotationPerAxis = value;
            }
        }

        /// <summary>Gets or sets the scaling of the rotation per axis.</summary>
        [Category("Rotation")]
        [DisplayName("PerAxisRotation")]
        [Description("The scaling of the rotation per axis.")]
        public Vector PerAxisRotation
        {
            get
            {
                return perAxisRotation;
            }

            set
            {
                perAxisRotation = value;
            }
        }

        /// <summary>Gets or sets the start rotation of the particle.</summary>
        [Category("Rotation")]
        [DisplayName("Rotation Min")]
        [Description("The start rotation of the particle. (random min/max)")]
        public float StartRotationMin
        {
            get
            {
                return startRotation.Start;
            }

            set
            {
                startRotation.Start = value;
            }
        }

        /// <summary>Gets or sets the start rotation of the particle.</summary>
        [Category("Rotation")]
        [DisplayName("Rotation Max")]
        [Description("The start rotation of the particle. (random min/max)")]
        public float StartRotationMax
        {
            get
            {
                return startRotation.End;
            }

            set
            {
                startRotation.End = value;
            }
        }

        /// <summary>Gets or sets the runtime rotation start of the particle.</summary>
        [Category("Rotation")]
        [DisplayName("Run Time Rotation Start")]
        [Description("The rotation during runtime, will rotate from min to max.")]
        public float RunTimeRotationStart
        {
            get
            {
                return runTimeRotation.Start;
            }

            set
            {
                runTimeRotation.Start = value;
            }
        }

        /// <summary>Gets or sets the runtime rotation end of the particle.</summary>
        [Category("Rotation")]
        [DisplayName("Run Time Rotation End")]
        [Description("The rotation during runtime, will rotate from min to max.")]
        public float RunTimeRotationEnd
        {
            get
            {
                return runTimeRotation.End;
            }

            set
            {
                runTimeRotation.End = value;
            }
        }

        /// <summary>Minimum random rotation speed factor of the spawned particles.</summary>
        [Category("Rotation")]
        [DisplayName("Random rotation speed factor minimum")]
        [Description("Will be multiplied onto rotation range")]
        public float RandomRotationSpeedFactorMin { get; set; }

        /// <summary>Maximum random rotation speed factor of the spawned particles.</summary>
        [Category("Rotation")]
        [DisplayName("Random rotation speed factor maximum")]
        [Description("Will be multiplied onto rotation range")]
        public float RandomRotationSpeedFactorMax { get; set; }
        #endregion

        #region Velocity/Spawn
        /// <summary>Gets or sets the spawn delay of the emitter.</summary>
        [Category("Timers")]
        [DisplayName("Spawn Delay")]
        [Description("The delay between each particle spawn.")]
        public float SpawnDelay
        {
            get
            {
                return spawnDelay;
            }

            set
            {
                spawnDelay = value;
            }
        }

        /// <summary>Graph for X.</summary>
        [Category("Velocity")]
        [DisplayName("VelocityX")]
        [Description("Multiplier for StartVelocity between 0 and MaxLifetime")]
        public Graph VelocityGraphX { get; set; }

        /// <summary>Graph for Y.</summary>
        [Category("Velocity")]
        [DisplayName("VelocityY")]
        [Description("Multiplier for StartVelocity between 0 and MaxLifetime")]
        public Graph VelocityGraphY { get; set; }

        /// <summary>Graph for Z.</summary>
        [Category("Velocity")]
        [DisplayName("VelocityZ")]
        [Description("Multiplier for StartVelocity between 0 and MaxLifetime")]
        public Graph VelocityGraphZ { get; set; }

        /// <summary>Gets or sets the spawn minimum velocity of the particle.</summary>
        [Category("Velocity")]
        [DisplayName("Spawn velocity min")]
        [Description("Start speed of the particle, random between min and max.")]
        public Vector SpawnVelocityMin
        {
            get
            {
                return spawnVelocityMin;
            }

            set
            {
                spawnVelocityMin = value;
            }
        }

        /// <summary>Gets or sets the spawn maximum velocity of the particle.</summary>
        [Category("Velocity")]
        [DisplayName("Spawn velocity max")]
        [Description("Start speed of the particle, random between min and max.")]
        public Vector SpawnVelocityMax
        {
            get
            {
                return spawnVelocityMax;
            }

            set
            {
                spawnVelocityMax = value;
            }
        }
        #endregion

        #region Size
        /// <summary>Gets or sets the minimum size.</summary>
        [Browsable(false)]
        [Category("Size")]
        [Description("Size of the particles, goes from min to max during lifetime.")]
        public float SizeMin
        {
            get
            {
                return size.Start;
            }

            set
            {
                size.Start = value;
            }
        }

        /// <summary>Gets or sets the maximum size.</summary>
        [Browsable(false)]
        [Category("Size")]
        [Description("Size of the particles, goes from min to max during lifetime.")]
        public float SizeMax
        {
            get
            {
                return size.End;
            }

            set
            {
                size.End = value;
            }
        }
        /// <summary>Gets or sets the multiplier of the size.</summary>
        [Browsable(true)]
        [Category("Size")]
        [Description("Multiplier to Width/Height of particles over lifetime.")]
        public Graph SizeGraph { get; set; }

        /// <summary>Gets or sets the multiplier of the width.</summary>
        [Browsable(true)]
        [Category("Size")]
        [Description("Multiplier to Width of particles over lifetime.")]
        public Graph WidthGraph { get; set; }

        /// <summary>Gets or sets the multiplier of the height.</summary>
        [Browsable(true)]
        [Category("Size")]
        [Description("Multiplier to Height of particles over lifetime.")]
        public Graph HeightGraph { get; set; }
        #endregion

        #region Fade
        /// <summary>Gets or sets the start fade value.</summary>
        [Browsable(false)]
        [Category("Fade")]
        [Description("The alpha of the particles, goes from Start->Middle->End.")]
        public float FadeStart
        {
            get
            {
                return fadeValues[0];
            }

            set
            {
                fadeValues[0] = value;
            }
        }

        /// <summary>Gets or sets the middle fade value.</summary>
        [Browsable(false)]
        [Category("Fade")]
        public float FadeMiddle
        {
            get
            {
                return fadeValues[1];
            }

            set
            {
                fadeValues[1] = value;
            }
        }

        /// <summary>Gets or sets the end fade value.</summary>
        [Browsable(false)]
        [Category("Fade")]
        public float FadeEnd
        {
            get
            {
                return fadeValues[2];
            }

            set
            {
                fadeValues[2] = value;
            }
        }
        #endregion

        #region Animation
        /// <summary>Gets or sets the current billboard mode.</summary>
        [Browsable(true)]
        [Category("General")]
        [DisplayName("Billboard Mode")]
        [Description("How the particles are able to rotate, around what axis.")]
        public BillboardMode CurrentBillboardMode
        {
            get
            {
                return billboardMode;
            }

            set
            {
                billboardMode = value;
            }
        }

        /// <summary>Gets or sets the animation speed.</summary>
        [Browsable(true)]
        [Category("Animation")]
        [DisplayName("Animation Speed")]
        [Description("The speed that the texture animates in, frames per second.")]
        public int AnimationSpeed
        {
            get
            {
                return animationSpeed;
            }

            set
            {
                animationSpeed = value;
            }
        }

        /// <summary>Gets or sets the fixed animation frame.</summary>
        [Browsable(true)]
        [Category("Animation")]
        [DisplayName("Fixed Animation Frame")]
        [Description("Used to force a single frame to be shown. Set to -1 to deactivate")]
        public int AnimationFrame
        {
            get
            {
                return animationFrame;
            }

            set
            {
                animationFrame = value;
            }
        }
        #endregion

        #region Color Variables
        /// <summary>Gets or sets the red color channel value.</summary>
        [Browsable(true)]
        [DisplayName("Red")]
        [Category("Color")]
        [Description("Color of the particle between 0,0 and 1,0.")]
        public float ColorRed
        {
            get
            {
                return blendColor.R;
            }

            set
            {
                blendColor.R = value;
            }
        }

        /// <summary>Gets or sets the green color channel value.</summary>
        [Browsable(true)]
        [DisplayName("Green")]
        [Category("Color")]
        [Description("Color of the particle between 0,0 and 1,0.")]
        public float ColorGreen
        {
            get
            {
                return blendColor.G;
            }

            set
            {
                blendColor.G = value;
            }
        }

        /// <summary>Gets or sets the blue color channel value.</summary>
        [Browsable(true)]
        [DisplayName("Blue")]
        [Category("Color")]
        [Description("Color of the particle between 0,0 and 1,0.")]
        public float ColorBlue
        {
            get
            {
                return blendColor.B;
            }

            set
            {
                blendColor.B = value;
            }
        }

        /// <summary>Gets or sets the alpha color channel value.</summary>
        [Browsable(false)]
        [DisplayName("Alpha")]
        [Category("Color")]
        [Description("Color of the particle between 0,0 and 1,0.")]
        public float ColorAlpha
        {
            get
            {
                return blendColor.A;
            }

            set
            {
                blendColor.A = value;
            }
        }
        #endregion

        #region Graphs
        /// <summary>Gets or sets the red graph.</summary>
        [Browsable(true)]
        [Category("Color")]
        [Description("Red multiplier of the particle between 0 and maxLifetime")]
        public Graph RedGraph { get; set; }

        /// <summary>Gets or sets the green graph.</summary>
        [Browsable(true)]
        [Category("Color")]
        [Description("Green multiplier of the particle between 0 and maxLifetime")]
        public Graph GreenGraph { get; set; }

        /// <summary>Gets or sets the blue graph.</summary>
        [Browsable(true)]
        [Category("Color")]
        [Description("Blue multiplier of the particle between 0 and maxLifetime")]
        public Graph BlueGraph { get; set; }

        /// <summary>Gets or sets the alpha graph.</summary>
        [Browsable(true)]
        [DisplayName("Alpha")]
        [Category("Color")]
        [Description("Color of the particle between 0 and MaxLifetime")]
        public Graph AlphaGraph { get; set; }
        #endregion

        #region Spawn
        /// <summary>Gets or sets a value indicating whether the effect should only be played once.</summary>
        [Browsable(true)]
        [DisplayName("Spawn Once")]
        [Description("If this is on then every particleis only able to spawn once.")]
        public bool SpawnOnce
        {
            get
            {
                return spawnOnce;
            }

            set
            {
                spawnOnce = value;
            }
        }

        /// <summary>Gets or sets the spawn offset.</summary>
        [Browsable(true)]
        [DisplayName("Spawn XY Offset")]
        [Description("The radius around the position where particles are able to spawn in.")]
        public float SpawnOffset
        {
            get
            {
                return spawnOffset;
            }

            set
            {
                spawnOffset = value;
            }
        }

        /// <summary>Gets or sets the spawn Z offset.</summary>
        [Browsable(true)]
        [DisplayName("Spawn Z Offset")]
        [Description("The Z offset to position where particles are able to spawn in.")]
        public float SpawnZOffset
        {
            get
            {
                return spawnZOffset;
            }

            set
            {
                spawnZOffset = value;
            }
        }

        /// <summary>Gets or sets the spawn ignore offset.</summary>
        [Browsable(true)]
        [DisplayName("Spawn Ignore Offset")]
        [Description("The radius from the position where it will not spawn particles.")]
        public float SpawnIgnoreOffset
        {
            get
            {
                return spawnIgnoreOffset;
            }

            set
            {
                spawnIgnoreOffset = value;
            }
        }
        #endregion

        #region Gravity
        /// <summary>Gets or sets the gravity of the particle.</summary>
        [Category("Gravity")]
        [DisplayName("Gravity")]
        [Description("The movement that is added to the particle during runtime.")]
        public Vector Gravity
        {
            get
            {
                return gravity;
            }

            set
            {
                gravity = value;
            }
        }

        /// <summary>Gets or sets a value indicating whether the particles should rotate according to their movement.</summary>
        [Browsable(true)]
        [DisplayName("Movement Rotation")]
        [Category("Rotation")]
        [Description("If true all other rotations will be ignored and the particle will rotate depending on where it's moving.")]
        public bool MovementRotation
        {
            get
            {
                return movementRotation;
            }

            set
            {
                movementRotation = value;
            }
        }

        /// <summary>Gets or sets a value indicating whether the particles are relative to the emitter's position.</summary>
        [Browsable(true)]
        [DisplayName("Relative Movement")]
        [Category("Movement")]
        [Description("If true particles will move together with their emitter.")]
        public bool RelativeMovement
        {
            get
            {
                return relativeMovement;
            }

            set
            {
                relativeMovement = value;
            }
        }
        #endregion

        #region Physical variables
        /// <summary>Gets or sets a value indicating whether or not the particles is physical or just local. If they are physcial they might do collision/pickup.</summary>
        [Browsable(true)]
        [DisplayName("Physical Object")]
        [Category("Physics")]
        [Description("If true particles will have a physical body.")]
        public bool PhysicalMovement
        {
            get
            {
                return physicalMovement;
            }

            set
            {
                physicalMovement = value;
            }
        }

        /// <summary>Gets or sets the physics shape type.</summary>
        [Browsable(true)]
        [DisplayName("Shape")]
        [Category("Physics")]
        [Description("Select the physical shape of particles.")]
        public ParticlePhysicsShape PhysicsShapeType
        {
            get
            {
                return physicsShapeType;
            }

            set
            {
                physicsShapeType = value;
            }
        }

        /// <summary>Gets or sets the mass of the particle.</summary>
        [Browsable(true)]
        [DisplayName("Mass")]
        [Category("Physics")]
        [Description("Mass of physics body. given in kg")]
        public float Mass
        {
            get
            {
                return mass;
            }

            set
            {
                mass = value;
            }
        }

        /// <summary>Gets or sets the friction of the particle.</summary>
        [Browsable(true)]
        [DisplayName("Friction")]
        [Category("Physics")]
        [Description("Friction of physics body.")]
        public float Friction
        {
            get
            {
                return friction;
            }

            set
            {
                friction = value;
            }
        }

        /// <summary>Gets or sets the restitution of the particle.</summary>
        [Browsable(true)]
        [DisplayName("Restitution")]
        [Category("Physics")]
        [Description("Restitution of physics body (bounce).")]
        public float Restitution
        {
            get
            {
                return restitution;
            }

            set
            {
                restitution = value;
            }
        }

        /// <summary>Size multiplier that will be used to derivate the physical object size from.</summary>
        [Browsable(true)]
        [Category("Physics")]
        [Description("Size multiplier for width/height to physics body size.")]
        public float SizeToPhysicalFactor { get; set; }

        /// <summary>Gets or sets a value indicating whether new particles should be cast to the ground.</summary>
        [Browsable(true)]
        [DisplayName("Cast to Ground")]
        [Category("Physics")]
        [Description("Cast new particles onto the ground, and only create them if they would be spawned over ground.")]
        public bool CastToGround
        {
            get
            {
                return castToGround;
            }

            set
            {
                castToGround = value;
            }
        }
        #endregion

        #region Rendering
        /// <summary>Gets or sets a value indicating whether to use own material per particle or share materials that are the same.</summary>
        [Browsable(true)]
        [Category("Animation")]
        [Description("Enable this to give each particle its own material. This enables different animation states per particle. Beware this decreases performance. Only use for low MaxParticleCount emitters.")]
        public bool UseOwnMaterialPerParticle { get; set; }
        #endregion
        #endregion

        /// <summary>Initializes a new instance of the <see cref="SavedEffectVariables" /> class.</summary>
        public SavedEffectVariables()
        {
            // Names default to empty strings rather than null. AddEmitter compares MeshName to
            // string.Empty and reads meshAnimationFile.Length, so null would change the branch
            // taken or throw.
            MaterialName = string.Empty;
            MeshName = string.Empty;
            MeshAnimationFile = string.Empty;
            MeshAnimationName = string.Empty;
            // The physics defaults are mass 1, full restitution and no friction. They only matter
            // when PhysicalMovement is on.
            Mass = 1f;
            Restitution = 1f;
            Friction = 0f;
            SizeToPhysicalFactor = 1f;
            // Graphs start from CreateInvalid with two flat points at 1. Whether InvalidLoad stays
            // true after Add decides if AddEmitter builds size modifiers and whether it rebuilds
            // the alpha graph from the fade values.
            AlphaGraph = Graph.CreateInvalid();
            AlphaGraph.Add(0f, 1f);
            AlphaGraph.Add(1f, 1f);
            VelocityGraphX = Graph.CreateInvalid();
            VelocityGraphX.Add(0f, 1f);
            VelocityGraphX.Add(1f, 1f);
            VelocityGraphY = Graph.CreateInvalid();
            VelocityGraphY.Add(0f, 1f);
            VelocityGraphY.Add(1f, 1f);
            VelocityGraphZ = Graph.CreateInvalid();
            VelocityGraphZ.Add(0f, 1f);
            VelocityGraphZ.Add(1f, 1f);
            RedGraph = Graph.CreateInvalid();
            RedGraph.Add(0f, 1f);
            RedGraph.Add(1f, 1f);
            GreenGraph = Graph.CreateInvalid();
            GreenGraph.Add(0f, 1f);
            GreenGraph.Add(1f, 1f);
            BlueGraph = Graph.CreateInvalid();
            BlueGraph.Add(0f, 1f);
            BlueGraph.Add(1f, 1f);
            SizeGraph = Graph.CreateInvalid();
            SizeGraph.Add(0f, 1f);
            SizeGraph.Add(1f, 1f);
            WidthGraph = Graph.CreateInvalid();
            WidthGraph.Add(0f, 1f);
            WidthGraph.Add(1f, 1f);
            HeightGraph = Graph.CreateInvalid();
            HeightGraph.Add(0f, 1f);
            HeightGraph.Add(1f, 1f);
            UseOwnMaterialPerParticle = false;
            RandomSizeFactorMin = 1f;
            RandomSizeFactorMax = 1f;
            RandomRotationSpeedFactorMin = 1f;
            RandomRotationSpeedFactorMax = 1f;
            // An AnimationFrame of -1 means no fixed frame, so the material animates normally.
            AnimationFrame = -1;
        }

        /// <summary>
        /// This always returns -1, so instances never carry an XML identifier, whatever
        /// tellIfIdentifierNeeded asks.
        /// </summary>
        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            return -1;
        }

        /// <summary>
        /// The identifier is discarded, consistent with GetIdentifier always returning -1.
        /// </summary>
        public void SetIdentifier(int identifier)
        {
        }

        /// <summary>Saves this unit to an xml node.</summary>
        /// <param name="parentNode">Xml Node of the files save node.</param>
        /// <param name="info">Xml info for the files save node.</param>
        /// <returns>A xml node with the save info of this unit.</returns>
        public virtual XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            // The attribute names written here must stay identical to those LoadFromXml reads.
            // Renaming a constant changes the file format for every saved effect.
            XmlNode result = info.SaveToXml(parentNode, EmitterKeyword, this);
            result.AddAttribute(EmitterNameProperty, EmitterName);
            result.AddAttribute(PositionProperty, Position.ToString());
            // Numbers are written with the invariant culture so a file saved on one locale parses
            // on another.
            result.AddAttribute(NumParticlesProperty, MaxNumParticles.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(StartDelayProperty, StartDelay.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(MaterialNameProperty, MaterialName);
            result.AddAttribute(MeshNameProperty, MeshName);
            result.AddAttribute(LifeTimeMinProperty, LifeTimeMin.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(LifeTimeMaxProperty, LifeTimeMax.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(WidthMinProperty, WidthMin.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(WidthMaxProperty, WidthMax.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(HeightMinProperty, HeightMin.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(HeightMaxProperty, HeightMax.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(RandomSizeFactorMinProperty, RandomSizeFactorMin.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(RandomSizeFactorMaxProperty, RandomSizeFactorMax.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(RandomRotationSpeedFactorMinProperty, RandomRotationSpeedFactorMin.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(RandomRotationSpeedFactorMaxProperty, RandomRotationSpeedFactorMax.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(StartRotationMinProperty, StartRotationMin.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(StartRotationMaxProperty, StartRotationMax.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(RunTimeRotationStartProperty, RunTimeRotationStart.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(RunTimeRotationEndProperty, RunTimeRotationEnd.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(SpawnDelayProperty, SpawnDelay.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(SpawnVelocityMinProperty, SpawnVelocityMin.ToString());
            result.AddAttribute(SpawnVelocityMaxProperty, SpawnVelocityMax.ToString());
            result.AddAttribute(VelocityGraphXProperty, VelocityGraphX.ToString());
            result.AddAttribute(VelocityGraphYProperty, VelocityGraphY.ToString());
            result.AddAttribute(VelocityGraphZProperty, VelocityGraphZ.ToString());
            result.AddAttribute(SizeGraphProperty, SizeGraph.ToString());
            result.AddAttribute(WidthGraphProperty, WidthGraph.ToString());
            result.AddAttribute(HeightGraphProperty, HeightGraph.ToString());
            // The enum is saved as its integer value, and LoadFromXml casts that integer back.
            int billboardMode = (int)CurrentBillboardMode;
            result.AddAttribute(BillboardModeProperty, billboardMode.ToString(CultureInfo.InvariantCulture.NumberFormat));
            // bool.ToString yields "True" or "False", which bool.Parse accepts on load.
            result.AddAttribute(UseOwnMaterialPerParticleProperty, UseOwnMaterialPerParticle.ToString());
            result.AddAttribute(AnimationSpeedProperty, AnimationSpeed.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(ColorRedProperty, ColorRed.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(ColorGreenProperty, ColorGreen.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(ColorBlueProperty, ColorBlue.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(ColorAlphaProperty, ColorAlpha.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(RedGraphProperty, RedGraph.ToString());
            result.AddAttribute(GreenGraphProperty, GreenGraph.ToString());
            result.AddAttribute(BlueGraphProperty, BlueGraph.ToString());
            result.AddAttribute(AlphaGraphProperty, AlphaGraph.ToString());
            result.AddAttribute(SpawnOnceProperty, SpawnOnce.ToString());
            result.AddAttribute(SpawnOffsetProperty, SpawnOffset.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(SpawnIgnoreOffsetProperty, SpawnIgnoreOffset.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(SpawnZOffsetProperty, SpawnZOffset.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(GravityProperty, Gravity.ToString());
            result.AddAttribute(MovementRotationProperty, movementRotation.ToString());
            result.AddAttribute(RelativeMovementProperty, relativeMovement.ToString());
            result.AddAttribute(PhysicalMovementProperty, PhysicalMovement.ToString());
            result.AddAttribute(PhysicsShapeTypeProperty, ((int)PhysicsShapeType).ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(MassProperty, Mass.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(FrictionProperty, Friction.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(RestitutionProperty, Restitution.ToString(CultureInfo.InvariantCulture.NumberFormat));
            result.AddAttribute(SizeToPhysicalFactorProperty, SizeToPhysicalFactor.ToString(CultureInfo.InvariantCulture.NumberFormat));
            // This value is saved even though LoadFromXml ignores it.
            result.AddAttribute(CastToGroundProperty, CastToGround.ToString());
            result.AddAttribute(RotationPerAxisProperty, PerAxisRotation.ToString());
            result.AddAttribute(InitialRotationProperty, InitialRotationPerAxis.ToString());
            result.AddAttribute(AnimationFrameProperty, AnimationFrame.ToString(CultureInfo.InvariantCulture.NumberFormat));

            // The animation file and name are written last, and LoadFromXml reads them only when
            // the file version is 8 or later.
            result.AddAttribute(AnimationFileProperty, meshAnimationFile);
            result.AddAttribute(AnimationNameProperty, meshAnimationName);
            return result;
        }

        /// <summary>Loads the values of this unit from an xml node.</summary>
        /// <param name="node">Xml Node of the file.</param>
        /// <param name="info">Xml file Node of the file.</param>
        public virtual void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // Every unconditional read below assumes the attribute exists in any version. Numbers
            // are parsed with the invariant culture to match how SaveToXml wrote them, so a
            // decimal point is read the same way under any device locale.
            EmitterName = node.GetAttribute(EmitterNameProperty, false);
            Position = Vector.FromString(node.GetAttribute(PositionProperty, false));
            MaxNumParticles = int.Parse(node.GetAttribute(NumParticlesProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            StartDelay = float.Parse(node.GetAttribute(StartDelayProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            MaterialName = node.GetAttribute(MaterialNameProperty, false);
            LifeTimeMin = float.Parse(node.GetAttribute(LifeTimeMinProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            LifeTimeMax = float.Parse(node.GetAttribute(LifeTimeMaxProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            WidthMin = float.Parse(node.GetAttribute(WidthMinProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            WidthMax = float.Parse(node.GetAttribute(WidthMaxProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            HeightMin = float.Parse(node.GetAttribute(HeightMinProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            HeightMax = float.Parse(node.GetAttribute(HeightMaxProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            StartRotationMin = float.Parse(node.GetAttribute(StartRotationMinProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            StartRotationMax = float.Parse(node.GetAttribute(StartRotationMaxProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            RunTimeRotationStart = float.Parse(node.GetAttribute(RunTimeRotationStartProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            RunTimeRotationEnd = float.Parse(node.GetAttribute(RunTimeRotationEndProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            SpawnDelay = float.Parse(node.GetAttribute(SpawnDelayProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            SpawnVelocityMin = Vector.FromString(node.GetAttribute(SpawnVelocityMinProperty, false));
            SpawnVelocityMax = Vector.FromString(node.GetAttribute(SpawnVelocityMaxProperty, false));
            // The velocity graphs are replaced outright. Any graph assigned before loading is
            // discarded rather than merged.
            VelocityGraphX = Graph.FromString(node.GetAttribute(VelocityGraphXProperty, false));
            VelocityGraphY = Graph.FromString(node.GetAttribute(VelocityGraphYProperty, false));
            VelocityGraphZ = Graph.FromString(node.GetAttribute(VelocityGraphZProperty, false));

            // The branches are ordered so that a file matching CheckVersion(1, 2) never reaches
            // the SizeGraph attribute read. Only files that fail that check and pass
            // CheckVersion(3) read SizeGraph directly.
            if (info.CheckVersion(1, 2))
            {
                float min = float.Parse(node.GetAttribute(SizeMinProperty, false), CultureInfo.InvariantCulture.NumberFormat);
                float max = float.Parse(node.GetAttribute(SizeMaxProperty, false), CultureInfo.InvariantCulture.NumberFormat);
                // Sizes saved by format versions 1 to 2 are converted into the graph model here. A
                // non-zero min/max pair becomes a size graph running from min at time 0 to max at
                // time 1, and width and height are forced to 1 so the graph alone sets the scale.
                // For example, SizeMin 2 and SizeMax 6 give width and height 1 with a SizeGraph of
                // (0,2) and (1,6). When both values are 0, the loaded WidthMin..HeightMax and the
                // default SizeGraph are kept.
                if (min != 0 || max != 0)
                {
                    WidthMin = 1;
                    WidthMax = 1;
                    HeightMin = 1;
                    HeightMax = 1;
                    SizeGraph = new Graph();
                    SizeGraph.Add(0, min);
                    SizeGraph.Add(1, max);
                }
            }
            else if (info.CheckVersion(3))
            {
                SizeGraph = Graph.FromString(node.GetAttribute(SizeGraphProperty, false));
            }

            // Files before version 9 store no width or height graphs. They get flat graphs of 1 at
            // both ends, so width and height stay unscaled over the particle's life.
            if (info.CheckVersion(9))
            {
                WidthGraph = Graph.FromString(node.GetAttribute(WidthGraphProperty, false));
                HeightGraph = Graph.FromString(node.GetAttribute(HeightGraphProperty, false));
            }
            else
            {
                // These graphs are built with new Graph() rather than Graph.CreateInvalid().
                // Because AddEmitter creates its SizeModifier only for graphs whose InvalidLoad is
                // false, this choice decides whether a modifier is added.
                WidthGraph = new Graph();
                WidthGraph.Add(0, 1f);
                WidthGraph.Add(1, 1f);
                HeightGraph = new Graph();
                HeightGraph.Add(0, 1f);
                HeightGraph.Add(1, 1f);
            }

            // The enum is stored as its integer value. Reordering BillboardMode members would
            // change the meaning of files that are already saved.
            CurrentBillboardMode = (BillboardMode)int.Parse(node.GetAttribute(BillboardModeProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            // UseOwnMaterialPerParticle is read only from version 2 on. Older files keep the
            // current value, which is false after construction.
            if (info.CheckVersion(2))
            {
                UseOwnMaterialPerParticle = bool.Parse(node.GetAttribute(UseOwnMaterialPerParticleProperty, false));
            }
            AnimationSpeed = int.Parse(node.GetAttribute(AnimationSpeedProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            ColorRed = float.Parse(node.GetAttribute(ColorRedProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            ColorGreen = float.Parse(node.GetAttribute(ColorGreenProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            ColorBlue = float.Parse(node.GetAttribute(ColorBlueProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            ColorAlpha = float.Parse(node.GetAttribute(ColorAlphaProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            AlphaGraph = Graph.FromString(node.GetAttribute(AlphaGraphProperty, false));
            RedGraph = Graph.FromString(node.GetAttribute(RedGraphProperty, false));
            GreenGraph = Graph.FromString(node.GetAttribute(GreenGraphProperty, false));
            BlueGraph = Graph.FromString(node.GetAttribute(BlueGraphProperty, false));
            SpawnOnce = bool.Parse(node.GetAttribute(SpawnOnceProperty, false));
            SpawnOffset = float.Parse(node.GetAttribute(SpawnOffsetProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            SpawnIgnoreOffset = float.Parse(node.GetAttribute(SpawnIgnoreOffsetProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            SpawnZOffset = float.Parse(node.GetAttribute(SpawnZOffsetProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            gravity = Vector.FromString(node.GetAttribute(GravityProperty, false));
            MovementRotation = bool.Parse(node.GetAttribute(MovementRotationProperty, false));
            RelativeMovement = bool.Parse(node.GetAttribute(RelativeMovementProperty, false));
            MeshName = node.GetAttribute(MeshNameProperty, false);
            PhysicalMovement = bool.Parse(node.GetAttribute(PhysicalMovementProperty, false));
            // The shape is stored as an integer like the billboard mode, so the order of
            // ParticlePhysicsShape members is part of the file format.
            PhysicsShapeType = (ParticlePhysicsShape)int.Parse(node.GetAttribute(PhysicsShapeTypeProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            Mass = float.Parse(node.GetAttribute(MassProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            Friction = float.Parse(node.GetAttribute(FrictionProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            Restitution = float.Parse(node.GetAttribute(RestitutionProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            // CastToGround is written by SaveToXml but always reset to false here, so a saved true
            // never survives a load.
            CastToGround = false;

            // Each versioned block below reads attributes that only exist from that format version
            // on. Older files keep the constructor defaults: 1 for factors, -1 for AnimationFrame,
            // and empty animation names.
            if (info.CheckVersion(4))
            {
                SizeToPhysicalFactor = float.Parse(node.GetAttribute(SizeToPhysicalFactorProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            }

            if (info.CheckVersion(5))
            {
                RandomSizeFactorMin = float.Parse(node.GetAttribute(RandomSizeFactorMinProperty, false), CultureInfo.InvariantCulture.NumberFormat);
                RandomSizeFactorMax = float.Parse(node.GetAttribute(RandomSizeFactorMaxProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            }

            if (info.CheckVersion(6))
            {
                RandomRotationSpeedFactorMin = float.Parse(node.GetAttribute(RandomRotationSpeedFactorMinProperty, false), CultureInfo.InvariantCulture.NumberFormat);
                RandomRotationSpeedFactorMax = float.Parse(node.GetAttribute(RandomRotationSpeedFactorMaxProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            }

            if (info.CheckVersion(7))
            {
                PerAxisRotation = Vector.FromString(node.GetAttribute(RotationPerAxisProperty, false));
                InitialRotationPerAxis = Vector.FromString(node.GetAttribute(InitialRotationProperty, false));
                AnimationFrame = int.Parse(node.GetAttribute(AnimationFrameProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            }

            // The mesh animation fields are written to the backing fields directly. From version 8
            // a missing attribute would pass whatever GetAttribute returns into AddEmitter, which
            // calls Length on meshAnimationFile.
            if (info.CheckVersion(8))
            {
                meshAnimationFile = node.GetAttribute(AnimationFileProperty, false);
                meshAnimationName = node.GetAttribute(AnimationNameProperty, false);
            }
        }
        
        /// <summary> Adds a new emitter with the given options, it will create the emitter and set the same values </summary>
        /// <param name="options">Emitter options</param>
        /// <returns>A newly created emitter with set options</returns>
        public static SpawnEmitter AddEmitter(SavedEffectVariables options)
        {
            // A SpawnOnce setting swaps in the SpawnOnceEmitter subtype. Everything below is set
            // on the base SpawnEmitter type, so both types get the same configuration.
            SpawnEmitter newEmitter = options.SpawnOnce ? 
                new SpawnOnceEmitter() : new SpawnEmitter();
            // PositionStarted and Position start equal, so relative movement begins from the
            // configured offset.
            newEmitter.PositionStarted = newEmitter.Position = options.Position;
            newEmitter.MaxParticleLimit = options.MaxNumParticles;
            newEmitter.StartDelay = options.StartDelay;
            newEmitter.UseOwnMaterialPerParticle = options.UseOwnMaterialPerParticle;

            // use texture
            if (options.MeshName == string.Empty)
            {
                Material3DColored material = new Material3DColored(options.MaterialName)
                {
                    DrawLayer = Delta.Rendering.Effects.Effect.DefaultDrawLayer,
                    AnimationSpeed = options.AnimationSpeed
                };
                newEmitter.ParticleMaterial = material;
            }
            else
            {
                newEmitter.AssociatedModel = new Model(options.MeshName);
                newEmitter.AssociatedModel.Mesh.Material.DrawLayer = Delta.Rendering.Effects.Effect.DefaultDrawLayer;

                // The animation is loaded only when an animation file is named. AnimationSpeed is
                // then reused as the model animation speed instead of the texture animation speed.
                if (options.meshAnimationFile.Length > 0)
                {
                    newEmitter.AssociatedModel.LoadAnimations(new string[] { options.meshAnimationFile });
                    newEmitter.AssociatedModelAnimation = options.meshAnimationName;
                    newEmitter.ModelAnimationSpeed = options.AnimationSpeed;
                }
            }

            newEmitter.ParticleBlendColor = new Color(options.ColorRed, options.ColorGreen, options.ColorBlue, options.ColorAlpha);
            newEmitter.ParticleMaxLifeTime = new Range(options.LifeTimeMin, options.LifeTimeMax);
            newEmitter.ParticleWidth = new Range(options.WidthMin, options.WidthMax);
            newEmitter.ParticleHeight = new Range(options.HeightMin, options.HeightMax);
            newEmitter.ParticleSizeRandomFactor = new Range(options.RandomSizeFactorMin, options.RandomSizeFactorMax);
            newEmitter.ParticleRandomRotationSpeedFactor = new Range(options.RandomRotationSpeedFactorMin, options.RandomRotationSpeedFactorMax);
            newEmitter.ParticleSpawnRotation = new Range(options.StartRotationMin, options.StartRotationMax);
            newEmitter.ParticleSpawnDelay = options.SpawnDelay;
            newEmitter.ParticleSpawnVelocity = new PositionRange()
            {
                X = new Range(options.SpawnVelocityMin.X, options.SpawnVelocityMax.X),
                Y = new Range(options.SpawnVelocityMin.Y, options.SpawnVelocityMax.Y),
                Z = new Range(options.SpawnVelocityMin.Z, options.SpawnVelocityMax.Z)
            };
            newEmitter.BillboardMode = options.CurrentBillboardMode;
            newEmitter.ParticleSpawnOffset = options.SpawnOffset;
            newEmitter.ParticleSpawnOffsetIgnoreRadius = options.SpawnIgnoreOffset;
            newEmitter.ParticleSpawnZOffset = options.SpawnZOffset;
            // With physics enabled no PositionModifier is added, so Gravity, MovementRotation,
            // RelativeMovement and the velocity graphs have no effect. Movement is left to the
            // PhysicsModifier.
            if (!options.PhysicalMovement)
            {
                newEmitter.Add(new PositionModifier()
                {
                    Gravity = options.Gravity,
                    MovementRotation = options.MovementRotation,
                    RelativeToEmitter = options.RelativeMovement,
                    VelocityGraphX = options.VelocityGraphX,
                    VelocityGraphY = options.VelocityGraphY,
                    VelocityGraphZ = options.VelocityGraphZ
                });
            }

            // At most one SizeModifier is created. The first valid graph among size, width and
            // height creates it, and any later valid graphs are set on that same instance, so the
            // emitter never gets two size modifiers.
            SizeModifier sizeModif = null;
            if(!options.SizeGraph.InvalidLoad)
            {
                sizeModif = new SizeModifier() { SizeGraph = options.SizeGraph };
                newEmitter.Add(sizeModif);
            }
            if(!options.WidthGraph.InvalidLoad)
            {
                if (sizeModif == null)
                {
                    sizeModif = new SizeModifier() { WidthGraph = options.WidthGraph };
                    newEmitter.Add(sizeModif);
                }
                else
                {
                    sizeModif.WidthGraph = options.WidthGraph;
                }
            }
            if(!options.HeightGraph.InvalidLoad)
            {
                if(sizeModif == null)
                {
                    sizeModif = new SizeModifier() { HeightGraph = options.HeightGraph };
                    newEmitter.Add(sizeModif);
                }
                else
                {
                    sizeModif.HeightGraph = options.HeightGraph;
                }
            }
            
            // If we have no valid alpha graph, create from simple values
            Graph alphaGraph;
            // When the alpha graph did not load, a three-point graph is built from the fade values
            // at 0, 0.5 and 1. For example, FadeStart 0, FadeMiddle 1 and FadeEnd 0 fades in and
            // then out. The result is stored back into options, which changes that object's
            // AlphaGraph for later saves.
            if(options.AlphaGraph.InvalidLoad)
            {
                alphaGraph = new Graph(0, 1);
                alphaGraph.Add(0, options.FadeStart);
                alphaGraph.Add(0.5f, options.FadeMiddle);
                alphaGraph.Add(1, options.FadeEnd);
                options.AlphaGraph = alphaGraph;
            }
            else
            {
                alphaGraph = options.AlphaGraph;
            }

            // A FadeModifier is always added, even when every graph is flat.
            newEmitter.Add(new FadeModifier()
            {
                AdvancedAlphaFade = alphaGraph,
                RedGraph = options.RedGraph,
                GreenGraph = options.GreenGraph,
                BlueGraph = options.BlueGraph
            });
            if (!options.PhysicalMovement)
            {
                // A RotationModifier is added only when the rotation actually changes over time or
                // movement rotation is requested. Equal start and end values with no movement
                // rotation add nothing.
                if(options.RunTimeRotationStart != options.RunTimeRotationEnd || options.MovementRotation)
                {
                    newEmitter.Add(new RotationModifier()
                    {
                        Rotation = new Range(options.RunTimeRotationStart, options.RunTimeRotationEnd)
                    });
                }
            }
            else
            {
                // The physics modifier replaces the position and rotation modifiers. It takes its
                // shape from the backing field, which holds the same value as the property.
                newEmitter.Add(new PhysicsModifier()
                {
                    PhysicsShapeType = options.physicsShapeType,
                    Friction = options.Friction,
                    Mass = options.Mass,
                    Restitution = options.Restitution,
                    SizeToPhysicalFactor = options.SizeToPhysicalFactor
                });
            }

            // CastToGround and the rotation and frame settings are applied last, after the
            // modifiers have been added.
            newEmitter.CastToGround = options.CastToGround;
            newEmitter.AnimatedRotation = options.PerAxisRotation;
            newEmitter.InitialRotation = options.InitialRotationPerAxis;
            newEmitter.FixedAnimationFrame = options.AnimationFrame;
            return newEmitter;
        }
    }
}
