/*
 * Pairs a model entity with a physics object and keeps the two positions in step. The physics
 * object is built lazily in LoadResources through the overridable CreatePhysicObject and disposed
 * in Unload. Each Tick copies the physics position onto the entity and, if it moved, casts a ray
 * straight down to snap it onto the ground and record the ground normal. If the cast misses, the
 * entity is put back where it stood at the end of the previous tick. The radius and static flag
 * are cached in fields so they can be set before the physics object exists.
 */
using SoulcraftArena.Physic;
using Delta.Utilities.Helpers;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArenaServerDatatypes;
using Delta.Utilities.Datatypes.Collisions;
using SoulcraftArena.Engine;

namespace SoulcraftArena.Entities
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public abstract class PhysicEntity : ModelEntity
    {
        #region Fields
        private bool isActive;
        /// <summary>
        /// Starts as UnitZ (straight up), is updated by each successful downward cast in Tick, and
        /// is reset to UnitZ when a cast finds no ground.
        /// </summary>
        protected Vector groundNormalBelowEntity;

        /// <summary>
        /// Null until LoadResources creates it and again after Unload, so every use checks for null
        /// first.
        /// </summary>
        protected PhysicObject physicObject;

        /// <summary>
        /// Read by CreatePhysicObject for the default sphere and by UpdatePhysicObject; changing it
        /// does not resize an existing sphere until UpdatePhysicObject is called with it.
        /// </summary>
        private float physicObjectRadius;
        /// <summary>
        /// Holds the flag while no physics object exists; LoadResources pushes it onto the new
        /// object through IsStatic.
        /// </summary>
        private bool isStatic;

        /// <summary>
        /// The position at the end of the previous Tick. A tick only casts to the ground when
        /// Position differs from it, and it is the fallback when the cast finds no ground.
        /// </summary>
        private Vector lastPosition;
        private float tickTime;
        #endregion

        #region Properties
        /// <summary>
        /// The position of the entity, also applied to the physic object
        /// </summary>
        public override Vector Position
        {
            get
            {
                return base.Position;
            }
            set
            {
                // The entity is moved first and the physics object second, so Tick reads back the
                // same position on its next pull.
                base.Position = value;

                if (physicObject != null)
                    physicObject.Position = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("Physics")]
        [System.ComponentModel.Description("If this is a dynamic or a static physics object")]
        public bool IsStatic
        {
            get
            {
                // Once the physics object exists, its flag is authoritative; the cached field only
                // matters before creation.
                if (physicObject != null)
                    return physicObject.IsStatic;
                return isStatic;
            }
            set
            {
                if (physicObject != null)
                    physicObject.IsStatic = value;
                isStatic = value;
            }
        }

        public override bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                isActive = value;
            }
        }

        public bool CastToGround
        {
            get;
            set;
        }

        public Vector GroundNormalBelowEntity
        {
            get
            {
                return groundNormalBelowEntity;
            }
        }

        public float PhysicObjectRadius
        {
            get
            {
                return physicObjectRadius;
            }
            set
            {
                if (physicObjectRadius != value)
                    physicObjectRadius = value;
            }
        }

        /// <summary>
        /// If there is ground below the current position
        /// </summary>
        public bool IsPositionOnGround
        {
            get
            {
                // Without a parent level there is nothing to test against, so the entity counts as
                // grounded.
                if (ParentLevel != null)
                {
                    // The ray starts 2 units above the entity and points down -Z, so ground
                    // slightly above the feet is still hit; for example, a position at z=0 casts
                    // from z=2.
                    Ray ray = new Ray(Position + Vector.UnitZ * 2f, -Vector.UnitZ);
                    return ParentLevel.RayGroundCast(ray, out Vector castedPos, out Vector groundNormal);
                }
                return true;
            }
        }
        #endregion

        #region Methods

        #region Constructors
        public PhysicEntity() : this("PhysicEntity", Vector.Zero, Vector.Zero)
        {

        }

        public PhysicEntity(string setName, Vector setPosition) : this(setName, setPosition, Vector.Zero)
        {

        }

        public PhysicEntity(string setName, Vector setPosition, Vector setOrientation) : base(setName, setPosition, setOrientation)
        {
            groundNormalBelowEntity = Vector.UnitZ;
            physicObjectRadius = 0.6f;
            IsActive = true;
            CastToGround = true;
        }
        #endregion

        /// <summary>
        /// PhysicEntity Tick
        /// </summary>
        public override void Tick()
        {
            ++tickTime;
            // The base tick runs before the physics position is pulled.
            base.Tick();

            Profiler.BeginProfile(ProfileTickType.PhysicEntity);

            if (ParentLevel != null)
            {
                // The physics object owns movement: when it exists, the entity position is pulled
                // from it every tick.
                if (physicObject != null)
                    base.Position = physicObject.Position;

                // An entity that has not moved since the last tick skips the ray cast entirely.
                if (Position != lastPosition)
                {
                    Ray ray = new Ray(Position + Vector.UnitZ * 2f, -Vector.UnitZ);
                    if (ParentLevel.RayGroundCast(ray, out Vector castedPos, out Vector groundNormal))
                    {
                        // With CastToGround off, only the ground normal is refreshed and the
                        // entity keeps its own height.
                        if (CastToGround)
                            this.Position = castedPos;
                        this.groundNormalBelowEntity = groundNormal;
                    }
                    else
                    {
                        this.groundNormalBelowEntity = Vector.UnitZ;
                        // Moving onto a spot with no ground is undone. The Position setter also
                        // moves the physics object back, so the next tick does not pull the
                        // rejected position again.
                        this.Position = lastPosition;
                    }
                }
            }
            // Recorded even without a parent level, so comparisons start fresh once a level is
            // assigned.
            lastPosition = Position;


            Profiler.EndProfile(ProfileTickType.PhysicEntity);
        }

        /// <summary>
        /// Rendering
        /// </summary>
        public override void Render()
        {
            base.Render();
            if (Setup.RenderDebug && physicObject != null)
            {
                physicObject.DrawDebug(Color.Green);
            }
        }

        /// <summary>
        /// Loads the resources
        /// </summary>
        public override void LoadResources()
        {
            base.LoadResources();
            // Repeated calls keep the existing physics object; only a null one, for example after
            // Unload, is recreated.
            if (physicObject == null)
            {
                physicObject = CreatePhysicObject();
                if (physicObject != null)
                {
                    // Stores this entity on the physics body.
                    this.physicObject.Body.Data = this;
                    this.physicObject.Position = Position;
                    // Syncing lastPosition here keeps the first Tick from treating the spawn point
                    // as a move away from the default zero vector.
                    lastPosition = Position;
                    // Sends the cached flag through the IsStatic setter so the new physics object
                    // receives it.
                    IsStatic = isStatic;
                }
            }
        }

        /// <summary>
        /// Subclasses can override this to build another shape; returning null leaves the entity
        /// without physics, and every null check then skips physics work.
        /// </summary>
        public virtual PhysicObject CreatePhysicObject()
        {
            return new PhysicSphere(physicObjectRadius, Position);
        }

        public virtual void UpdatePhysicObject(PhysicObject updatingObject)
        {
            // Only spheres take the cached radius; any other shape is left unchanged.
            PhysicSphere setSphere = updatingObject as PhysicSphere;
            if (setSphere != null)
            {
                setSphere.Radius = this.physicObjectRadius;
            }
        }

        /// <summary>
        /// Teleports the entity to a specific position and clears the history if desired
        /// </summary>
        /// <param name="position">The position the entity will be teleported to</param>
        public virtual void Teleport(Vector position, bool clearHistory = true)
        {
            Ray ray = new Ray(position + Vector.UnitZ * 2f, -Vector.UnitZ);
            // The target is tested with the same 2-unit-high downward ray. If a level exists and
            // finds no ground there, the teleport is silently ignored; without a level it always
            // goes ahead.
            if (ParentLevel != null && !ParentLevel.RayGroundCast(ray, out Vector castedPos, out Vector groundNormal))
                return;

            if (clearHistory)
                positionHistory.Clear();
            this.Position = position;
            if (this.physicObject != null)
                this.physicObject.Body.LastPosition = position;
        }

        /// <summary>
        /// Unloads the resources
        /// </summary>
        public override void Unload()
        {
            base.Unload();
            if (physicObject != null)
            {
                // The reference is cleared after disposing so a later LoadResources builds a fresh
                // object.
                physicObject.Dispose();
                physicObject = null;
            }
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            return base.SaveToXml(parentNode, info);
        }

        public override void WriteToStream(System.IO.BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
        }

        public override void ReadFromStream(System.IO.BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
        }
        #endregion
    }
}
