using System;
using System.Collections.Generic;
using System.ComponentModel;
using Delta.ContentSystem.Graphics;
using Delta.Rendering.Models;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;

namespace SoulcraftArena.Entities {
	/// <summary>
	/// ModelEntity is an entity that has a Model object, that is the visual representation and if it is animated, controls what is displayed as well.
	/// Child classes define what exaclty shall be done, and how. Use the base class only for static models.
	/// </summary>
	[Android.Runtime.Preserve(AllMembers = true)]
	public abstract class ModelEntity : BaseEntity {
		/// <summary>
		/// Mesh File Xml Keyword
		/// </summary>
		protected const string MeshNameProperty = "MeshName";
		private string meshName;

		/// <summary>Useful if subclass wants to overwrite THIS model at its own discression.</summary>
		[Browsable(false)]
		public bool NoModel { get; set; }

		/// <summary>
		/// Name of mesh.
		/// </summary>
		[Browsable(false)]
		[Category("General")]
		[Description("Content name of mesh")]
		public string MeshName {
			get { return meshName; }
			set {
				// Setting the same name, "BasePlayer" or an empty string does nothing, so the
				// current model stays loaded; a null value throws here.
				if(!value.Equals(meshName) 
					&& value != "BasePlayer"
					&& value != "") {
					meshName = value;
					UpdateModel();
				}
			}
		}

		/// <summary>
		/// Represents the bounding box that was generated from the mesh.
		/// </summary>
		[Browsable(false)]
		public BoundingBox BoundingBox {
			get {
				// Throws if no model is loaded, for example after Unload.
				return Model.Mesh.Geometry.Data.BoundingBox;
			}
		}

		/// <summary>
		/// Represents the bounding sphere that was generated from the mesh.
		/// </summary>
		[Browsable(false)]
		public BoundingSphere BoundingSphere {
			get {
				return Model.Mesh.Geometry.Data.BoundingSphere;
			}
		}

		/// <summary>
		/// Mesh object with its draw function.
		/// </summary>
		[Browsable(false)]
		public Model Model { get; protected set; }

		/// <summary>
		/// Constructor with name.
		/// </summary>
		public ModelEntity()
			: this("MeshEntity", Vector.Zero, Vector.Zero) {
		}
		/// <summary>
		/// Constructor with name and position.
		/// </summary>
		public ModelEntity(string meshName, Vector setPosition)
			: this(meshName, setPosition, Vector.Zero) {
		}
		/// <summary>
		/// Constructor with name, position and orientation.
		/// </summary>
		public ModelEntity(string meshName, Vector setPosition, Vector setOrientation)
			: base(setPosition, setOrientation) {

			NoModel = false;

			// Goes through the setter, so a new model is loaded at construction unless the name is
			// one the setter ignores.
			MeshName = meshName;
		}

		/// <summary>
		/// Gets default values. 
		/// Overwrite if needed to actually set values.
		/// </summary>
		/// <param name="setName">The content name of the object we want data from.</param>
		public virtual void GetDefaultValues(string setName) {
			ModelEntity defaultModelEntity = GameplayValues.GetDefaultValueObject(setName) as ModelEntity;

			if(defaultModelEntity != null) {
				MeshName = defaultModelEntity.MeshName;
			}
		}

		/// <summary>
		/// Calls the load function to reload the model after a MeshName change.
		/// </summary>
		private void UpdateModel() {
			if(Model != null) {
				// The old model is disposed before the new one replaces it.
				Model.Dispose();
				Model = null;
			}

			Model = new Model(MeshName);
		}

		/// <summary>
		/// Draws the mesh object. 
		/// You get to overwrite this and use the given parameters on the basic Model (if it is not NULL of course) object.
		/// </summary>
		public override void Render() {
			base.Render();

			if(IsVisible == true && Model != null) {
				AnimationData animationData = Model.UpdateAnimation();
				if(animationData != null && animationData.Finished == true) {
					OnCompleteAnimation(animationData);
				}
				
				// blend color blink, will not be perfect due to different interpolation
				// in model animations and bEntity

				bool blinkActive = blinkDuration > 0;

				// The counter keeps going negative while no blink runs; Blink treats any value at
				// or below zero as idle.
				blinkDuration -= Delta.Engine.Time.RenderDelta;

				if(blinkActive && blinkDuration <= 0) {
					Model.BlendColor = defaultBlendColor;
				}

				Model.Draw(ref DrawMatrix);
			}
		}

		/// <summary>
		/// Called after completing an animation.
		/// </summary>
		/// <param name="finishedAnimationData">Data of the animation that just finished.</param>
		protected virtual void OnCompleteAnimation(AnimationData finishedAnimationData) {
		}

		/// <summary>Collects all child node ids, including the node id itself (if given as parameter)</summary>
		public void CollectChildBoneIds(BoneData rootBone, ref List<int> boneIdList) {
			// Only children are added here; the root's own id is added by the caller.
			foreach(int id in rootBone.ChildrenIds) {
				boneIdList.Add(id);
				CollectChildBoneIds(Model.Mesh.Geometry.Data.Bones[id], ref boneIdList);
			}
		}

		/// <summary>Gets the ids of a bone and all its children, or of all bones if no bone name is given.</summary>
		public List<int> GetChildBoneIds(string rootBone) {
			List<int> boneIdList = new List<int>();

			// A name matching no bone gives an empty list, so GetInvertedChildBoneIds then returns
			// every bone.
			if(rootBone != null) {
				for(int i = 0; i < Model.Mesh.Geometry.Data.Bones.Length; ++i) {
					if(Model.Mesh.Geometry.Data.Bones[i].Name == rootBone) {
						boneIdList.Add(i);
						CollectChildBoneIds(Model.Mesh.Geometry.Data.Bones[i], ref boneIdList);
						break;
					}
				}
			}
			else {
				for(int i = 0; i < Model.Mesh.Geometry.Data.Bones.Length; ++i) {
					boneIdList.Add(i);
				}
			}

			return boneIdList;
		}

		/// <summary>
		/// Gets all node ids of the current model (if animated) except the bone itself and all children
		/// </summary>
		/// <param name="rootBone">The bone name whichs node id and all its childen nodes are not counted</param>
		public List<int> GetInvertedChildBoneIds(string rootBone) {
			List<int> childrenInversed = new List<int>();

			List<int> children = GetChildBoneIds(rootBone);

			for(int i = 0; i < Model.Mesh.Geometry.Data.Bones.Length; ++i) {
				if(!children.Contains(i)) {
					childrenInversed.Add(i);
				}
			}

			return childrenInversed;
		}

		/// <summary>
		/// Gets the bone id of a bone from its name.
		/// </summary>
		/// <param name="boneName">Name of the bone.</param>
		/// <returns>The bone id.</returns>
		public int GetBoneId(string boneName) {
			if(Model != null && Model.IsAnimated) {
				for(int i = 0; i < Model.Mesh.Geometry.Data.Bones.Length; ++i) {
					if(Model.Mesh.Geometry.Data.Bones[i].Name == boneName) {
						return i;
					}
				}
			}
			return -1;
		}
		/// <summary>
		/// Gets the attachment point matrix for a bone id.
		/// </summary>
		/// <param name="boneId">The bone id.</param>
		/// <returns>The bone's attachment matrix.</returns>
		public Matrix GetBoneMatrix(int boneId) {
			// Out-of-range ids, including the -1 from GetBoneId, and static models give a zero
			// matrix instead of throwing.
			if(Model != null && Model.IsAnimated && boneId < Model.Animation.CurrentBoneMatrices.Length && boneId >= 0) {
				// Calculate the draw matrix.
				CalculateDrawMatrix();
				Matrix ret = Model.Animation.CurrentBoneMatrices[boneId];
				// Gets the inverted inverted transform to prevent the bones's child attached matrices from
				// orienting with the bone's default orientation.
				Matrix correctionMatrix = Model.Mesh.Geometry.Data.Bones[boneId].InverseTransformMatrix.Inverse;
				// Multiply the correction matrix with the local bone matrix to get the local bone matrix.
				Matrix.Multiply(ref correctionMatrix, ref ret, ref correctionMatrix);
				// Multiply the local bone matrix to the draw matrix to rotate the local bone matrix
				// into world space.
				Matrix.Multiply(ref correctionMatrix, ref DrawMatrix, ref correctionMatrix);
				return correctionMatrix;
			}
			else
				return Matrix.Zero;
		}

		/// <summary>
		/// Gets the attachment point matrix for a bone name.
		/// </summary>
		/// <param name="boneName">The bone's name.</param>
		/// <returns>The bone's attachment matrix.</returns>
		public Matrix GetBoneMatrix(string boneName) {
			int boneId = GetBoneId(boneName);
			return GetBoneMatrix(boneId);
		}

		/// <summary>
		/// Blink this instance, using default values.
		/// </summary>
		public virtual void Blink() {
			Blink(PreciseColor.White);
		}
		/// <summary>
		/// Blink this instance, using a color and standard duration.
		/// </summary>
		/// <param name="color">Color to blink with.</param>
		public void Blink(PreciseColor color) {
			Blink(color, 0.1f);
		}

		float blinkDuration = 0;
		PreciseColor defaultBlendColor;

		/// <summary>
		/// Blink this instance using the color angle value. This function may be overwritten by a child function.
		/// </summary>
		/// <param name="color">Color to blink with.</param>
		/// <param name="duration">Duration of blink.</param>
		public void Blink(PreciseColor color, float duration) {
			if(Model == null)
				return;
			// The original colour is saved only when no blink is running, so a blink started
			// during another one still restores the true colour afterwards.
			if(blinkDuration <= 0) {
				defaultBlendColor = Model.BlendColor;
			}
			blinkDuration = duration;
			Model.BlendColor = color;
		}

		/// <summary>
		/// Loads resources of current entity.
		/// </summary>
		public override void LoadResources() {
			base.LoadResources();

			// Load model.
			if(!NoModel && (Model == null || Model.Mesh.Name != MeshName)) {
				Model = new Model(MeshName);
			}
		}
		/// <summary>
		/// Removes all references to internal/outside Model objects.
		/// </summary>
		public override void Unload() {
			base.Unload();

			Model = null;
		}

		/// <summary>
		/// Loads properties of the current entity from a xml node.
		/// </summary>
		/// <param name="node">Xml node to load from.</param>
		public override void LoadFromXml(XmlNode node, XmlInfo info) {
			base.LoadFromXml(node, info);

			// The mesh name is read and written only in the default load/save mode.
			if(info.Mode == default(LoadSaveMode)) {
				MeshName = node.GetAttribute(MeshNameProperty, false);
			}
		}

		public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info) {
			XmlNode modelNode = base.SaveToXml(parentNode, info);
			if(info.Mode == default(LoadSaveMode)) {
				modelNode.AddAttribute(MeshNameProperty, MeshName);
			}

			return modelNode;
		}

		public override void GetPreloadData(LowLevelPreloadData data) {
			base.GetPreloadData(data);
			// Empty mesh names and entities with NoModel set add nothing to preload.
			if(!MeshName.Equals("") && !NoModel) {
				data.AddMesh(MeshName);
			}
		}
	}
}
