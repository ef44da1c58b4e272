/*
 * Bundles one render level, a ground collision mesh, a wall collision mesh and a list of static
 * triangle-mesh physics bodies, all placed at the translation held in one draw matrix. The named
 * constructor and LoadFromXml fill in the names and offset and then call Load, which builds
 * everything once, guarded by contentLoaded. Unload disposes and releases that content so Load can
 * run again, and changing PositionOffset runs both so that physics follows the new offset. Render
 * and the ray casts read the loaded objects, and SaveToXml writes back the same attributes that
 * LoadFromXml reads.
 */
using System;
using System.Collections.Generic;
using Delta.Utilities.Xml;
using Delta.Rendering.Models;
using Delta.Rendering.Basics.Drawing;
using SoulcraftArena.Physic;
using Delta.Utilities.Datatypes;
using Delta.PhysicsEngine;
using Delta.Rendering;

using SoulcraftArena.Engine;
using SoulcraftPhysics.Collision;
using Delta.Utilities.Datatypes.Collisions;

namespace SoulcraftArena.Level
{
    public class LevelPart : IXmlSavable
    {
        /// <summary>
        /// Node name passed to info.SaveToXml; the four attribute keys below are shared by
        /// SaveToXml and LoadFromXml, so changing one changes the saved format.
        /// </summary>
        private const string LevelPartKeyword = "LevelPart";

        private const string GroundMeshNameProperty = "GroundMesh";
        private const string GroundPhysicsMeshNameProperty = "GroundPhysicsMesh";
        private const string WallPhysicsMeshNameProperty = "WallPhysicsMesh";

        private const string PositionOffsetProperty = "PositionOffset";

        private string groundLevelName;
        private string groundPhysicsMeshName;
        private string wallPhysicsMeshName;

        /// <summary>
        /// Null before the first Load and after Unload; exposed through GroundPhysics as a
        /// PhysicMesh.
        /// </summary>
        private Environment.Ground groundPhysics;
        private Environment.Wall wallPhysics;

        /// <summary>
        /// Makes Load and Unload idempotent: Load does nothing while this is true, Unload nothing
        /// while it is false.
        /// </summary>
        private bool contentLoaded = false;

        public Delta.Rendering.Models.Level groundLevel;
        /// <summary>
        /// Its translation is the only stored position; PositionOffset reads and writes it, and
        /// Load builds the physics meshes from it.
        /// </summary>
        private Matrix groundDrawMatrix;
        /// <summary>
        /// Filled by AddMeshToHighdetailPhysics; Unload removes each body and clears the list.
        /// </summary>
        private List<PhysicsBody> highDetailPhysicsBody;

        public int RenderedMeshes
        {
            // Needs loaded content, since groundLevel is null before Load and after Unload.
            get { return groundLevel.RenderedMeshes; }
        }

        public string GroundLevelName
        {
            get { return groundLevelName; }
        }

        public string GroundPhysicsMeshName
        {
            get { return groundPhysicsMeshName; }
        }

        public string WallPhysicsMeshName
        {
            get { return wallPhysicsMeshName; }
        }

        public PhysicMesh GroundPhysics
        {
            get { return groundPhysics; }
        }

        public Environment.Wall WallPhysics
        {
            get { return wallPhysics; }
        }

        public Vector PositionOffset
        {
            get { return this.groundDrawMatrix.Translation; }
            set
            {
                // Only a real change rebuilds; the physics meshes take the offset when they are
                // constructed, so they must be torn down and created again to follow it.
                if (this.groundDrawMatrix.Translation != value)
                {
                    this.groundDrawMatrix.Translation = value;
                    // Unload has to come first because Load skips all work while contentLoaded is
                    // still true.
                    this.Unload();
                    this.Load();
                }
            }
        }

        /// <summary>
        /// Loads at once; the draw matrix is identity plus the position, so a part is only
        /// translated, never rotated or scaled.
        /// </summary>
        public LevelPart(string levelMesh, string groundPhysicsMeshName, string wallPhysicsMeshName, Vector position)
        {
            this.groundLevelName = levelMesh;
            this.groundPhysicsMeshName = groundPhysicsMeshName;
            this.wallPhysicsMeshName = wallPhysicsMeshName;

            this.groundDrawMatrix = Matrix.Identity;
            this.groundDrawMatrix.Translation = position;
            this.Load();
        }

        /// <summary>
        /// Used for XML loading: nothing is loaded until LoadFromXml fills the fields and calls
        /// Load.
        /// </summary>
        public LevelPart()
        {
        }

        public void SplitPhysicsByLevelPart(float blockSize, Vector minPosition, Vector maxPosition)
        {
            // Needs loaded content, because wallPhysics is null otherwise.
            this.wallPhysics.SplitPhysicsByLevelPart(blockSize, minPosition, maxPosition);
        }

        public void Load()
        {
            if (!this.contentLoaded)
            {
                this.groundLevel = LevelLoader.CreateLevel(this.groundLevelName);
                this.groundLevel.IsFrustumCullingOn = true;

                // Both environment meshes get the offset read back from the draw matrix, so they
                // line up with the drawn level.
                this.groundPhysics = new Environment.Ground(this.groundPhysicsMeshName, this.PositionOffset);
                this.wallPhysics = new Environment.Wall(this.wallPhysicsMeshName, this.PositionOffset);

                // The ground mesh always gets a high detail body; the wall mesh gets one only when
                // Setup.HdPhysics is set.
                this.highDetailPhysicsBody = new List<PhysicsBody>();

                // create high detail physics
                AddMeshToHighdetailPhysics(this.groundPhysicsMeshName);

                if (Setup.HdPhysics)
                {
                    AddMeshToHighdetailPhysics(this.wallPhysicsMeshName);
                }

                this.contentLoaded = true;
            }
        }

        private void AddMeshToHighdetailPhysics(string meshName)
        {
            Matrix matrix = Matrix.Identity;

            Mesh mesh = new Mesh(meshName, false);

            // Body position is the sum of the part offset, the mesh's own stored offset and
            // SoulcraftLevel.EffectOffsetFromGround; a part at (10,0,0) with a mesh offset of
            // (0,2,0) lands at (10,2,0) plus that effect offset.
            matrix.Translation = this.PositionOffset + mesh.PositionOffset + SoulcraftLevel.EffectOffsetFromGround;

            PhysicsBody physicsBody = Physics.CreateTriangleMesh(mesh, matrix, true);
            // Marked static so the body stays where it was placed.
            physicsBody.IsStatic = true;

            this.highDetailPhysicsBody.Add(physicsBody);
        }

        public void Unload()
        {
            if (this.contentLoaded)
            {
                this.contentLoaded = false;

                // The level is only dropped here; the physics objects below are disposed or
                // removed.
                this.groundLevel = null;

                this.groundPhysics.Dispose();
                this.groundPhysics = null;

                this.wallPhysics.Dispose();
                this.wallPhysics = null;

                foreach (var physicsBody in this.highDetailPhysicsBody)
                {
                    physicsBody.Remove();
                }

                this.highDetailPhysicsBody.Clear();
            }
        }

        public void Render()
        {
            // The matrix field is passed by ref; this needs loaded content.
            this.groundLevel.Draw(ref this.groundDrawMatrix);

            // debug draw
            if (Setup.EditPathNodes)
            {
                // Debug outlines only in path-node edit mode: ground in white, walls in grey.
                this.groundPhysics.DrawDebug(Color.White);
                this.wallPhysics.DrawDebug(Color.Grey);
            }
        }

        public void RayCastWallAll(Ray ray, out List<RayCollisionInfo> collisions)
        {
            // Fills collisions with every wall hit along the ray, not only the nearest.
            this.wallPhysics.IntersectAll(ray, out collisions);
        }

        public bool RayCast(Ray ray, out Vector intersection, out Vector normal)
        {
            // When unloaded this returns false with zero vectors instead of touching the mesh.
            if (this.groundPhysics == null)
            {
                intersection = Vector.Zero;
                normal = Vector.Zero;

                return false;
            }

            // Only the ground mesh is tested; walls are ignored here.
            if (this.groundPhysics.Intersect(ray, out intersection, out normal))
            {
                return true;
            }

            return false;
        }

        #region IXmlSavable Member

        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            // Always -1, and SetIdentifier ignores its argument, so level parts carry no
            // identifier.
            return -1;
        }

        public void SetIdentifier(int identifier)
        {
        }

        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            this.groundLevelName = node.GetAttribute(GroundMeshNameProperty, false);
            this.groundPhysicsMeshName = node.GetAttribute(GroundPhysicsMeshNameProperty, false);
            this.wallPhysicsMeshName = node.GetAttribute(WallPhysicsMeshNameProperty, false);
            this.groundDrawMatrix = Matrix.Identity;
            // Parsed with Vector.FromString, the counterpart of the Vector.ToString used in
            // SaveToXml.
            this.groundDrawMatrix.Translation = Vector.FromString(node.GetAttribute(PositionOffsetProperty, false));
            // Load does nothing if content is already loaded, so values read into a loaded part
            // take effect only after an Unload.
            this.Load();
        }

        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = info.SaveToXml<LevelPart>(parentNode, LevelPartKeyword, this);
            node.AddAttribute(GroundMeshNameProperty, this.groundLevelName);
            node.AddAttribute(GroundPhysicsMeshNameProperty, this.groundPhysicsMeshName);
            node.AddAttribute(WallPhysicsMeshNameProperty, this.wallPhysicsMeshName);
            node.AddAttribute(PositionOffsetProperty, this.groundDrawMatrix.Translation.ToString());
            return node;
        }

        #endregion
    }
}
