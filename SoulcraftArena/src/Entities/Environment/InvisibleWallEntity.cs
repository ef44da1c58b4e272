/*
 * An invisible, thin collision wall whose physics mesh is rebuilt from Position, Orientation,
 * Width and Height when they change. The mesh is two parallel rectangles 0.2 apart, rotated by
 * Orientation and wrapped in a PhysicMesh. That mesh's body is enabled or disabled to follow
 * IsActive. The wall is drawn only as physics debug geometry while Setup.RenderDebug is on, and
 * Width and Height are stored as XML attributes.
 */
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Physic;
using SoulcraftPhysics.Geometry.Primitives;
using System;
using System.ComponentModel;
using System.Globalization;

namespace SoulcraftArena.Entities.Environment
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public class InvisibleWallEntity : PhysicEntity
    {
        #region [Properties]

        private const String WidthProperty = "Width";
        private const String HeightProperty = "Height";

        private float width;
        private float height;

        /// <summary>
        /// Visibility follows the debug render setting alone, and any value assigned is discarded.
        /// </summary>
        public override Boolean IsVisible{ get { return Setup.RenderDebug; } set{ } }

        public override Boolean IsActive
        {
            get { return base.IsActive; }
            set 
            { 
                base.IsActive = value; 
                
                // Before any mesh exists, only the flag changes. ReCreatePhysicsMesh applies the
                // flag to the body when it builds one.
                if(physicObject != null)
                {
                    if (value == true)
                    {
                        physicObject.Body.Enable();
                    }
                    else
                    {
                        physicObject.Body.Disable();
                    }
                }
            }
        }

        public override Vector Position
        {
            set 
            {
                // Assigning an unchanged position skips the rebuild. Orientation has no such check
                // and rebuilds on every set.
                if (base.Position != value)
                {
                    base.Position = value; 
                    ReCreatePhysicsMesh(); 
                }
            }
            get { return base.Position; }
        }

        public override Vector Orientation
        {
            set 
            {
                base.Orientation = value; 
                ReCreatePhysicsMesh(); 
            }
            get { return base.Orientation; }
        }

        /// <summary>
        /// The width of this wall
        /// </summary>
        [Category("Wall")]
        [Description("Width of this wall")]
        [Browsable(true)] 
        public float Width
        {
            set 
            { 
                if (width != value)
                {
                    width = value; 
                    ReCreatePhysicsMesh(); 
                }
            }
            get { return width; }
        }

        /// <summary>
        /// The height of this wall
        /// </summary>
        [Category("Wall")]
        [Description("Height of this wall")]
        [Browsable(true)] 
        public float Height
        {
            set 
            { 
                if (height != value)
                {
                    height = value; 
                    ReCreatePhysicsMesh();
                }
            }
            get { return height; }
        }
        public InvisibleWallEntity() : this(Vector.Zero, Vector.Zero, 10f, 3f)
        {
        }

        public InvisibleWallEntity(Vector setPosition) : this(setPosition, Vector.Zero, 10f, 3f)
        {
        }

        /// <summary>
        /// The constructor writes the backing fields directly, so no mesh is built here.
        /// CreatePhysicObject and LoadFromXml build it.
        /// </summary>
        public InvisibleWallEntity(Vector setPosition, Vector setOrientation, float width, float height) : base("InvisibleWallEntity", setPosition, setOrientation)
        {
            NoModel = true;
            this.width = width;
            this.height = height;
        }

        #endregion

        #region [Functions]

        public override PhysicObject CreatePhysicObject()
        {
            // Create Physic
            ReCreatePhysicsMesh();

            // Returns whatever object the rebuild left, which is the previous one when Width or
            // Height is not positive.
            return physicObject;
        }

        private void ReCreatePhysicsMesh()
        {
            // A zero or negative size leaves any existing mesh in place instead of building a
            // degenerate one.
            if (Width <= 0 || Height <= 0)
            {
                return;                
            }
                      
            if (physicObject != null)
            {
                // The old object is disposed before it is replaced, so the replaced body does not
                // stay behind.
                physicObject.Dispose();                
            }

            TriangleMesh tmPhysicMeshDesc = new TriangleMesh(Position);

            Vector[] TrianglePointArray = new Vector[8];

            // Half of the wall's thickness. The two faces sit at X = +0.1 and X = -0.1, which puts
            // them 0.2 apart.
            float halfWidth = 0.1f;
            
            // Front face corners 0 to 3 lie at X = +halfWidth. Y spans the width centred on the
            // origin, and Z runs from the ground up to Height. Example: Width 10 and Height 3 give
            // Y from -5 to 5 and Z from 0 to 3.
            TrianglePointArray[0].Y = -Width/2f; TrianglePointArray[0].Z = Height; TrianglePointArray[0].X = halfWidth;
            TrianglePointArray[1].Y = +Width/2f; TrianglePointArray[1].Z = Height; TrianglePointArray[1].X = halfWidth;
            TrianglePointArray[2].Y = -Width/2f; TrianglePointArray[2].Z = 0;      TrianglePointArray[2].X = halfWidth;
            TrianglePointArray[3].Y = +Width/2f; TrianglePointArray[3].Z = 0;      TrianglePointArray[3].X = halfWidth;
            
            TrianglePointArray[4].Y = -Width/2f; TrianglePointArray[4].Z = height; TrianglePointArray[4].X = -halfWidth;
            TrianglePointArray[5].Y = +Width/2f; TrianglePointArray[5].Z = height; TrianglePointArray[5].X = -halfWidth;
            TrianglePointArray[6].Y = -Width/2f; TrianglePointArray[6].Z = 0;      TrianglePointArray[6].X = -halfWidth;
            TrianglePointArray[7].Y = +Width/2f; TrianglePointArray[7].Z = 0;      TrianglePointArray[7].X = -halfWidth;
            
            UInt16[] TrianglePointIndex = new UInt16[12]; 
            // Four triangles, two per face: 0-2-1 and 1-2-3 on the front, and 4-5-6 and 5-7-6 on
            // the back. The back face lists its corners in reverse order, so it winds the opposite
            // way. The ends and top carry no triangles.
            TrianglePointIndex[0] = 0;
            TrianglePointIndex[1] = 2;
            TrianglePointIndex[2] = 1;
            TrianglePointIndex[3] = 1;
            TrianglePointIndex[4] = 2;
            TrianglePointIndex[5] = 3;
            TrianglePointIndex[6] = 4;
            TrianglePointIndex[7] = 5;
            TrianglePointIndex[8] = 6;
            TrianglePointIndex[9] = 5;
            TrianglePointIndex[10] = 7;
            TrianglePointIndex[11] = 6;

            // Do Arena Matrix Transformation, because Arena->Physics Coordinate system has rotated axis
            Matrix matRotationC = Matrix.CreateRotationZYX(Orientation.X, Orientation.Y, -Orientation.Z);
            Vector PointTemp = Vector.Zero;

            // Rotates each corner about the local origin. The result goes through PointTemp and is
            // copied back into the array.
            for (int i = 0; i < TrianglePointArray.Length; i++)
            {
                Vector.Transform(ref TrianglePointArray[i], ref matRotationC, ref PointTemp);

                TrianglePointArray[i] = PointTemp;
            }
       
            tmPhysicMeshDesc.CreateMesh(TrianglePointArray, TrianglePointIndex);
                        
            // Create Physics
            physicObject = new PhysicMesh(tmPhysicMeshDesc);
            // Stores this entity on the body, so code that holds the body can get back to the
            // wall.
            physicObject.Body.Data = this;

            // Enable of disable
            if (IsActive == true)
            {
                // Applies IsActive to the new body, which replaces the one that carried the
                // previous state.
                physicObject.Body.Enable();
            }
            else
            {
                physicObject.Body.Disable();
            }
        }

        /// <summary>
        /// Render the trigger area
        /// </summary>
        public override void Render()
        {
            // Call Base Method
            base.Render();
            
            // Draw the physics debug geometry
            if (IsVisible == true && physicObject != null)
            {
                // Blue marks an active wall, light grey an inactive one.
                physicObject.DrawDebug(IsActive == true ? Color.Blue : Color.LightGrey);                
            }
        }
        
        /// <summary>
        /// Load entity data from Xml
        /// </summary>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // Get Base XML Data
            base.LoadFromXml(node, info);

            // Writes the fields rather than the properties, so the mesh is rebuilt once below
            // instead of on each change. Parsing uses the invariant culture.
            width = float.Parse(node.GetAttribute(WidthProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            height = float.Parse(node.GetAttribute(HeightProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            
            ReCreatePhysicsMesh();
        }

        /// <summary>
        /// Save entity data to Xml
        /// </summary>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            // Save Base XML Data
            XmlNode node = base.SaveToXml(parentNode, info);

            // The invariant culture keeps the decimal separator a dot, so LoadFromXml parses the
            // value back on any locale.
            node.AddAttribute(WidthProperty, width.ToString(CultureInfo.InvariantCulture.NumberFormat));
            node.AddAttribute(HeightProperty, height.ToString(CultureInfo.InvariantCulture.NumberFormat));

            return node;
        }
        #endregion
    }
}
