using System.Linq;
using Delta.InputSystem.Buttons;
using Delta.Utilities.Datatypes;
using Delta.Rendering.Basics.Drawing;
using SoulcraftPhysics.Geometry.Primitives;
using SoulcraftPhysics.Collision;

namespace SoulcraftPhysics.Physics
{
    /// <summary>
    /// A physical body. Also called a rigid body or soft body
    /// 
    /// Consists of a primitive as rigid geometric representation, a position and an orientation
    /// </summary>
    public class Body<T>
    {
        #region public callbacks
        /// <summary>
        /// Returning false skips all collision handling against that body for this check.
        /// </summary>
        public delegate bool CanCollideCallback(Body<T> otherBodys);
        public event CanCollideCallback CanCollide;

        public delegate bool CollideCallback(Body<T> otherBodys, Vector normal);
        public event CollideCallback OnCollide;
        public event CollideCallback InsideCollide;
        #endregion

        #region public properties
        /// <summary>
        /// THe geometry of this body as a geometric primitive
        /// </summary>
        private Primitive primitive;

        /// <summary>
        /// This bodies current position
        /// </summary>
        public Vector Position { get { return primitive.Position; } set { primitive.Position = value; } }

        /// <summary>
        /// The last position of this body in the physical moment system
        /// </summary>
        public Vector LastPosition { get { return primitive.LastPosition; } set { primitive.LastPosition = value; } }

        /// <summary>
        /// The movement of this body based on position and last position
        /// </summary>
        public Vector Movement { get { return primitive.Movement; } set { primitive.Movement = value; } }

        /// <summary>
        /// The orientation of this body
        /// </summary>
        public Vector Orientation { get { return primitive.Orientation; } set { primitive.Orientation = value; } }

        /// <summary>
        /// This body is static or kinematic
        /// </summary>
        public bool IsStatic { get; set; }

        /// <summary>
        /// This body is active or passive
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Some object for the user used for identification of the body, i.e. an Actor or something
        /// </summary>
        public T Data { get; set; }

        /// <summary>
        /// Returns true when this body's position changed since last physic iteration, false otherwise
        /// </summary>
        public bool PositionChanged { get { return primitive.PositionChanged; } }
        #endregion

        #region private member variables
        /// <summary>
        /// The physics id of this body
        /// </summary>
        internal int Id = -1;
        #endregion

        #region constructors
        /// <summary>
        /// Initializes this body without primitive geometry
        /// </summary>
        public Body()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes this body with the given primitive geometry
        /// </summary>
        public Body(Primitive setPrimitive)
        {
            // Collision is the setter-backed property, which stays null until the first hit is
            // recorded.
            this.Collision = null;
            this.primitive = setPrimitive;
            this.IsStatic = false;
            this.IsActive = false;

            if(primitive != null)
                this.AddPrimitive(setPrimitive);
        }
        #endregion

        #region methods
        /// <summary>
        /// Adds new primitive geometry to this body
        /// </summary>
        public void AddPrimitive(Primitive prim)
        {
            // A body holds one primitive; calling this again replaces it. It also resets IsStatic
            // to false and makes the body active.
            primitive = prim;
            IsStatic = false;
            IsActive = true;
        }

        /// <summary>
        /// Fetches the primitive of this body
        /// </summary>
        public Primitive GetPrimitive()
        {
            return primitive;
        }
        #endregion

        #region internal methods
        public SoulcraftPhysics.Collision.CollisionInfo<T> Collision { get; set; }

        internal void Update()
        {
        }

        /// <summary>
        /// Keeps only the earliest contact: a hit with a smaller T0 replaces the stored one, while
        /// later or equal hits are dropped.
        /// </summary>
        internal void ProcessCollision(Body<T> otherBody)
        {
            // CanCollide is a multicast event, so with several handlers only the last handler's
            // return value counts.
            if (CanCollide != null && !CanCollide(otherBody))
                return;

            Vector otherPos, normal;
            float t0;
            bool inside;

            if (CollisionCheck.Intersect(this.GetPrimitive(), otherBody.GetPrimitive(), out otherPos, out normal, out t0, out inside))
            {
                // OnCollide fires for every hit, even one later dropped because an earlier contact
                // is already stored.
                if (OnCollide != null)
                {
                    OnCollide(otherBody, normal);
                }

                if (Collision != null && Collision.T0 > t0)
                    Collision = null;

                if (Collision == null)
                {
                    Collision = new CollisionInfo<T>()
                                                        {
                                                            OtherBody = otherBody,
                                                            Position = otherPos,
                                                            SlidingPlaneNormal = normal,
                                                            T0 = t0
                                                        };

                }
            }

            // InsideCollide depends only on inside, not on whether Intersect returned true, and
            // always passes Vector.One as its normal.
            if (InsideCollide != null)
            {
                if (inside)
                   InsideCollide(otherBody, Vector.One);
            }
        }
        #endregion

        #region included convenience methods
        /// <summary>
        /// Enables/ adds this body to the physic system
        /// For convenience only
        /// </summary>
        public void Enable()
        {
            PhysicSystem<T>.Instance.AddBody(this);
        }

        /// <summary>
        /// Disables/ removes this body from the physic system
        /// For convenience only
        /// </summary>
        public void Disable()
        {
            PhysicSystem<T>.Instance.RemoveBody(this);
        }
        #endregion
    }
}
