using System;
using System.Collections.Generic;
using Delta.Rendering.Models;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArena.Engine.Modifier;
using SoulcraftArena.Helpers;
using SoulcraftArena.Level;
using SoulcraftArena.Multiplayer;
using SoulcraftArenaServerDatatypes;
using Delta.Engine;
using System.IO;
using Delta.Utilities.Helpers.Networking;
using Delta.Rendering.Basics.Drawing;
using Delta.Rendering.Basics.Fonts;
using System.ComponentModel;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using Delta.ContentSystem.Utilities;
using Delta.ContentSystem.Graphics;

namespace SoulcraftArena.Entities {
	/// <summary>
	/// Base entity, can act as an object type on its own.
	/// </summary>
	[Android.Runtime.Preserve(AllMembers = true)]
	public abstract class BaseEntity : IActor3D, IPickable, IXmlSavable, INetworkObject {
		#region Constants
		/// <summary>
		/// Xml identifier for this class.
		/// </summary>
		public const string EntityKeyword = "Entity";

		/// <summary>Default minimum network update time</summary>
		public static readonly float MinNetworkUpdateTime = 0.5f;
		/// <summary>Minimum squared distance for any object to start sending its position</summary>
		public static readonly float MinDistanceSqForSync = 2000f;
		#endregion
		#region Variables
		//--Properties
		const string NameProperty = "Name";
		/// <summary>
		/// These attribute names are the on-disk keys for editor-mode level files; renaming one
		/// stops existing levels from loading that value.
		/// </summary>
		const string PositionProperty = "Position";
		const string OrientationProperty = "Orientation";
		const string ScaleProperty = "Scale";
		const string IsActiveProperty = "IsActive";
		const string IsVisibleProperty = "IsVisible";

		/// <summary>
		/// If running the game in the editor
		/// </summary>
		public static bool InsideEditor = false;
		/// <summary>The types of the entities that will show basic items on render which will always be visible (default is none, every type shows debug info)</summary>
		public static HashSet<Type> VisibleDebugTypes { get; set; }

		/// <summary>Determines wether or not this object belongs to this instance.</summary>
		public virtual bool IsOwnMultiplayerCharacterOrTitan {
			get {
				return false;
			}
		}

		//-Internal containing information
		/// <summary>
		/// Holds information about this entities parent level object as set in the editor.
		/// Use this information to unload and reload levels without deleting information about the remaining entities.
		/// </summary>
		[Browsable(false)]
		public virtual SoulcraftLevel ParentLevel { get; set; }

		//-Actor3D
		/// <summary>
		/// Identifying name of the current entity, does not have to be unique.
		/// </summary>
		[Browsable(true)]
		[Category("General")]
		[Description("Identifying name for this entity. Note: There are no guarantees this name is actually unique, nor does it need to be unique")]
		public string Name { get; set; }
		/// <summary>
		/// If this entity shall be managed by the global list or if it is local to some other object
		/// </summary>
		[Browsable(false)]
		[Category("General")]
		[Description("If this entity is part of global list, or local")]
		public bool IsGlobal { get; protected set; }

		/// <summary>
		/// Set through Position so positionHasChanged is raised; writing this field directly skips
		/// the picking box and draw translation update.
		/// </summary>
		private Vector position;

		/// <summary>
		/// Allows you to set the position of the entity
		/// </summary>
		[Browsable(true)]
		[Category("General")]
		[Description("Position of Entity in world space")]
		public virtual Vector Position {
			get { return position; }
			set { position = value; positionHasChanged = true; }
		}

		/// <summary>Position on the server (only set by the network stream)</summary>
		public Vector ServerPosition { get; set; }

		/// <summary>Gets the interpolated position of this object</summary>
		public Vector PositionInterpolated {
			get {
				// Blends between the last two history entries by how far rendering is past the
				// last tick, so this only moves after AddDataToHistory has been called each tick.
				return positionHistory.Interpolate(Time.TickToRenderAdvance);
			}
		}

		/// <summary>Current looking direction of the remote Player</summary>
		public Vector ServerDirection { get; set; }

		/// <summary>
		/// Current looking direction of the object.
		/// </summary>
		[Browsable(true)]
		[Category("General")]
		[Description("Look direction of entity (check Orientation)")]
		public Vector Direction {
			get { return -rotationMatrix.Up; }
			set {
				// Only the horizontal part is used, so any Z component of the given direction is
				// dropped and the entity only turns around Z.
				Vector vector = new Vector(value.X, value.Y, 0f);
				// The angle is measured from -UnitY, which is the facing of a zero orientation,
				// since Direction returns -Up of the rotation matrix.
				float angle = Vector.AngleBetweenVectors(-Vector.UnitY, vector);

				// The result is written as 360 minus the angle; for example a direction of 90
				// degrees from -UnitY is stored as an orientation Z of 270.
				Orientation = new Vector(0f, 0f, 360f - angle);
			}
		}

		/// <summary>Gets the interpolated direction of this object</summary>
		public Vector DirectionInterpolated {
			get {
				// Only the Z angle is interpolated into a direction, so X and Y tilt never show up
				// in the interpolated direction.
				float angle = orientationHistory.Interpolate(Time.TickToRenderAdvance).Z;
				return AngleHelper.DirectionFromAngle(angle);
			}
		}

		private Vector orientation;
		/// <summary>
		/// Rotation of the object.
		/// </summary>
		[Browsable(true)]
		[Category("General")]
		[Description("Orientation of entity")]
		public virtual Vector Orientation {
			get { return orientation; }
			set {
				orientation = value;
				// Angles are negated to match the rotation convention Direction reads back through
				// -Up.
				rotationMatrix = Matrix.CreateRotationZYX(-value.X, -value.Y, -value.Z);
				rotationOrScaleHasChanged = true;

				// Clients keep the ServerDirection last read from the stream; only the server or a
				// single player derives it from its own orientation.
				if(MultiplayerSystem.Instance.Mode != MultiplayerMode.Client) {
					ServerDirection = -rotationMatrix.Up;
				}
			}
		}

		/// <summary>Time and player related last network update time for this object</summary>
		Dictionary<int, float> lastNetworkUpdateTimesPerPlayer;
		/// <summary>If to always synchronize this entity</summary>
		bool alwaysSync;
		/// <summary>
		/// Identifier of the current entity.
		/// </summary>
		int identifier;
		/// <summary>
		/// Final draw matrix.
		/// </summary>
		protected Matrix DrawMatrix = Matrix.Identity;
		/// <summary>
		/// Scaling matrix.
		/// </summary>
		Matrix scaleMatrix;
		/// <summary>
		/// If the position has changed since last frame.
		/// </summary>
		protected bool positionHasChanged = false;
		/// <summary>
		/// If the orientation or scale has changed since last frame.
		/// </summary>
		bool rotationOrScaleHasChanged = false;
		/// <summary>
		/// Matrix of the orientation.
		/// </summary>
		Matrix rotationMatrix;
		/// <summary>Current position of entity in final draw era - Final position may be slightly modified by animations etc.</summary>
		Vector currentInterpolatedPosition;
		/// <summary>
		/// Bounding box used for picking.
		/// </summary>
		protected BoundingBox pickingBox;
		/// <summary>
		/// Size of the picking box.
		/// </summary>
		protected Vector pickingBoxSize;
		/// <summary>
		/// Offset of picking box from entity position.
		/// </summary>
		protected Vector pickingBoxOffset;

		[Browsable(true)]
		[Category("General")]
		[Description("Scale of entity")]
		public virtual Vector Scale {
			// Scale is read back from the matrix, so it reflects whatever CreateScale stored
			// rather than a separately kept vector.
			get { return scaleMatrix.Scaling; }
			set {
				scaleMatrix = Matrix.CreateScale(value);
				rotationOrScaleHasChanged = true;
			}
		}

		/// <summary>
		/// Flag if this entity shall be rendered by the level.
		/// </summary>
		[Browsable(false)]
		[Category("General")]
		[Description("If this entity will be rendered or not")]
		public virtual bool IsVisible { get; set; }

		/// <summary>
		/// Flag if this entity is currently hidden.
		/// </summary>
		[Browsable(true)]
		[Category("General")]
		[Description("If the entity is currently hidden")]
		public bool IsHidden { get; set; }

		/// <summary>
		/// Returns the picking box of the current entity.
		/// </summary>
		[Browsable(false)]
		public BoundingBox PickingBox {
			get { return pickingBox; }
		}

		//-Entity
		/// <summary>
		/// Flag if this entity shall be active in the level.
		/// </summary>
		[Browsable(true)]
		[Category("General")]
		[Description("If this entity is active")]
		public virtual bool IsActive { get; set; }
		/// <summary>Current Z position of the entity 
		/// (Usually set over time on all objects, so a tile/menu appears as a smooth effect)</summary>
		public float CurrentZPosition { get; set; }
		/// <summary>Interpolated Z POsition</summary>
		public float CurrentZPositionInterpolated {
			get {
				return currentZPositionHistory.Interpolate(Time.TickToRenderAdvance);
			}
		}
		/// <summary>
		/// History of the movement
		/// </summary>
		protected DataHistory<Vector> positionHistory;
		/// <summary>
		/// History of the orientation
		/// </summary>
		protected DataHistory<Vector> orientationHistory;
		/// <summary>
		/// History of the currentZPosition
		/// </summary>
		protected DataHistory<float> currentZPositionHistory;
		/// <summary>Position forcibly set by the server over the network.
		/// Should be used if an object is not owned by a client in multiplayer, but is still moving from the servers input.</summary>
		public Vector RemoteTargetPosition { get; set; }
		/// <summary>
		/// A queue for all DataModifier that modify the position for this entity
		/// </summary>
		protected DataModifierQueue<Vector> positionModifiers;
		/// <summary>
		/// Rotation matrix ued for this entity
		/// </summary>
		protected Matrix RotationMatrix {
			get { return rotationMatrix; }
			set {
				rotationMatrix = value;
				rotationOrScaleHasChanged = true;
			}
		}
		#endregion
		#region Events
		/// <summary>
		/// Basic constructor.
		/// </summary>
		public BaseEntity()
			: this(Vector.Zero, Vector.Zero) {
		}
		/// <summary>
		/// Basic constructor.
		/// </summary>
		public BaseEntity(Vector setPosition)
			: this(setPosition, Vector.Zero) {
		}
		/// <summary>
		/// Basic constructor.
		/// </summary>
		public BaseEntity(Vector setPosition, Vector setOrientation) {
			// Position and Orientation go through their setters here, so the change flags are set
			// and the first CalculateDrawMatrix builds the full matrix.
			Name = GetType().Name;
			Position = setPosition;
			Orientation = setOrientation;
			pickingBoxSize = new Vector(2f, 2f, 2f);
			pickingBoxOffset = Vector.Zero;
			pickingBox = DatatypeExtensions.CreateBoundingBox(Position, pickingBoxSize);
			identifier = -1;
			// Scale must be set before any draw matrix is built; an unset scale matrix would
			// multiply the rotation into a zero matrix.
			Scale = Vector.One;
			IsVisible = true;

			// -1 marks an entity that has no server id yet.
			NetworkId = -1;
			Sync = SyncMode.Server;
			alwaysSync = false;

			ClientAddToLevel = true;

			positionHistory = new DataHistory<Vector>(new SoulcraftArena.Engine.Interpolators.VectorInterpolator());
			orientationHistory = new DataHistory<Vector>(new SoulcraftArena.Engine.Interpolators.DirectionInterpolator());
			currentZPositionHistory = new DataHistory<float>(new SoulcraftArena.Engine.Interpolators.FloatInterpolator());
			positionModifiers = new DataModifierQueue<Vector>();

			// Created last so Tick and IsNetRelevantForPlayer can rely on it; both still check for
			// null.
			lastNetworkUpdateTimesPerPlayer = new Dictionary<int, float>();
		}
		#endregion
		#region Methods
		/// <summary>
		/// Calls pickableDelegate only on itself, as none of its children are pickable
		/// </summary>
		public virtual bool ForEachPickable(PickableDelegate pickableDelegate) {
			return pickableDelegate(this);
		}
		/// <summary>
		/// Called in order to add data to the internal history
		/// </summary>
		public virtual void AddDataToHistory() {
			positionHistory.Add(Position);
			orientationHistory.Add(Orientation);
			currentZPositionHistory.Add(CurrentZPosition);
		}
		/// <summary>
		/// Ticks this instance.  May be considered a game logic update function.
		/// </summary>
		public virtual void Tick() {
			// Only the server tracks per-player send timers; clients never use them.
			if(MultiplayerSystem.IsServer && lastNetworkUpdateTimesPerPlayer != null) {
				foreach(BasePlayer p in Program.RootScene.Players) {
					if(!lastNetworkUpdateTimesPerPlayer.ContainsKey(p.NetworkId)) {
						// Starting at infinity makes the elapsed time exceed MinNetworkUpdateTime
						// at once, so a newly seen player is sent this object on the next
						// relevance check.
						lastNetworkUpdateTimesPerPlayer[p.NetworkId] = float.PositiveInfinity; //Immediately sync all new objects to any client
					}

					// Adds the tick length to each player's timer; IsNetRelevantForPlayer resets
					// it to zero whenever the object is sent.
					lastNetworkUpdateTimesPerPlayer[p.NetworkId] += Delta.Engine.Time.TickDelta;
				}
			}
		}
		/// <summary>
		/// Calculates the draw matrix.
		/// </summary>
		public void CalculateDrawMatrix() {
			// Check if the orientation has changed.
			if(orientationHistory.HasChanges || rotationOrScaleHasChanged) {
				Vector Ori = Orientation;
				if(!InsideEditor) {
					// Calculate interpolated stuff, e.g. Orientaiton and Position
					Ori = orientationHistory.Interpolate(Delta.Engine.Time.TickToRenderAdvance);
				}

				rotationMatrix = Matrix.CreateRotationZYX(-Ori.X, -Ori.Y, -Ori.Z);
				// Rotation is applied before scale into DrawMatrix, which also clears any
				// translation, so the translation is always written again at the end.
				Matrix.Multiply(ref rotationMatrix, ref scaleMatrix, ref DrawMatrix);
			}
		
			// In the editor only direct property changes trigger a rebuild, because no history is
			// recorded there.
			if((positionHistory.HasChanges || orientationHistory.HasChanges) && !InsideEditor || (positionHasChanged || rotationOrScaleHasChanged)) {
				Vector Pos = Position;
				if(!InsideEditor) {
					Pos = positionHistory.Interpolate(Delta.Engine.Time.TickToRenderAdvance);
				}

				// The Z offset is added on top of the history position, so smooth rising or
				// sinking effects never change Position itself.
				currentInterpolatedPosition = Pos + Vector.UnitZ * CurrentZPositionInterpolated;
			
				positionHasChanged = false;
				rotationOrScaleHasChanged = false;

				// The picking box follows the interpolated position plus its offset, not the raw
				// Position.
				pickingBox = DatatypeExtensions.CreateBoundingBox(Pos + pickingBoxOffset, pickingBoxSize);
			}

			// Always set, because the rotation branch above overwrites the whole matrix including
			// the translation.
			DrawMatrix.Translation = currentInterpolatedPosition;
		}
		/// <summary>
		/// Renders this instance.
		/// </summary>
		public virtual void Render() {
			if(IsVisible == true) {
				CalculateDrawMatrix();

				// Render debug?
				if(Setup.RenderDebug && !IsHidden) {
					bool display3DData = true;
					// A null set means every type shows debug output; a non-null set limits it to
					// the listed types only.
					if(VisibleDebugTypes != null && !VisibleDebugTypes.Contains(this.GetType())) {
						display3DData = false;
					}
					if(display3DData) {
						// Draw 3D boxes around it
						Box.DrawOutline(PickingBox.Min, PickingBox.Max, Color.Orange);

						// Draw direction, so we see where we look at
						Line.Draw(Position, Position + Direction, Color.Yellow);
						Vector projectedPosition = Screen.Project(Position);
						// A negative projected Z is taken as behind the camera, where no label is
						// written.
						if(projectedPosition.Z >= 0) {
							// Write entity type
							Font.Default.Write(new Point(projectedPosition),
								GetType().Name + ": " + Name);
						}
					}
				}
			}
		}
		/// <summary>
		/// Occurs when resource loading is called, e.g. only once when loading the level for the first time. 
		/// Never loads resources again on a second call.
		/// </summary>
		public virtual void LoadResources() {
		}
		/// <summary>
		/// Occurs when this instance is spawned in the scene, e.g. to any Player
		/// </summary>
		public virtual void Spawn() {
		}
		/// <summary>
		/// Gets the preload data for this object, type.
		/// </summary>
		public virtual void GetPreloadData(LowLevelPreloadData data) {
		}
		/// <summary>
		/// Removes all references to internal/outside resources etc.
		/// Call when unloaded.
		/// </summary>
		public virtual void Unload() {
		}
		/// <summary>
		/// Gets the identifier of the current entity.
		/// </summary>
		/// <returns>Identifier for vertex/index buffer.</returns>
		public int GetIdentifier(bool tellIfIdentifierNeeded) {
			if(tellIfIdentifierNeeded) {
				// Returns 1 as a marker that this entity uses an identifier at all, not the
				// identifier itself.
				return 1;
			}
			else
				return identifier;
		}
		/// <summary>
		/// Sets the identifier of the current entity.
		/// </summary>
		/// <param name="identifier">Identifier for vertex/index buffer.</param>
		public void SetIdentifier(int identifier) {
			this.identifier = identifier;
		}

		/// <summary>
		/// Loads properties of an entity from a xml node.
		/// </summary>
		/// <param name="node">Xml node to load from.</param>
		/// <param name="info">Xml import/export info.</param>
		public virtual void LoadFromXml(XmlNode node, XmlInfo info) {
			// Only editor-mode loads read these attributes; other modes leave the constructor
			// defaults.
			if(info.Mode == LoadSaveMode.Editor) {
				Name = node.GetAttribute(NameProperty, false);
				Position = Vector.FromString(node.GetAttribute(PositionProperty, false));
				Orientation = Vector.FromString(node.GetAttribute(OrientationProperty, false));
				Scale = Vector.FromString(node.GetAttribute(ScaleProperty, false));
				//Generic Empty Object Xml
				IsActive = bool.Parse(node.GetAttribute(IsActiveProperty, false));
				IsVisible = bool.Parse(node.GetAttribute(IsVisibleProperty, false));
			}
		}

		/// <summary>
		/// Saves properties of an entity to a xml node.
		/// </summary>
		/// <param name="parentNode">The parent xml node.</param>
		/// <param name="info">Xml import/export info.</param>
		/// <returns>The current entities xml node.</returns>
		public virtual XmlNode SaveToXml(XmlNode parentNode, XmlInfo info) {
			// The node is created in every mode, but attributes are only added for editor saves,
			// matching LoadFromXml.
			XmlNode objectNode = info.SaveToXml(parentNode, EntityKeyword, this);

			if(info.Mode == LoadSaveMode.Editor) {
				objectNode.AddAttribute(NameProperty, Name);
				//Generic Object Position/Orientation/Scale
				objectNode.AddAttribute(PositionProperty, Position.ToString());
				objectNode.AddAttribute(OrientationProperty, Orientation.ToString());
				objectNode.AddAttribute(ScaleProperty, Scale.ToString());
				//Generic Empty Object Xml
				objectNode.AddAttribute(IsActiveProperty, IsActive.ToString());
				objectNode.AddAttribute(IsVisibleProperty, IsVisible.ToString());
			}

			return objectNode;
		}
		#endregion

		#region Object Functions that need children to overload

		/// <summary>
		/// If this is a server object, then it is added for any client directly in class constructor,
		/// instead of a second UDP ObjectMessage
		/// </summary>
		[Browsable(false)]
		public bool ClientAddToLevel { get; set; }

		/// <summary>
		/// The server side id
		/// </summary>
		[Browsable(false)]
		public int NetworkId { get; set; }

		/// <summary>
		/// The syncmode of this object. Client objects will always NEVER be synced, and thus will always show Server-objects synced from server.
		/// </summary>
		[Browsable(false)]
		public SyncMode Sync { get; set; }

		/// <summary>Whether this instance wants to write to the stream next frame or not</summary>
		[Browsable(false)]
		public bool WantSync { get; set; }

		/// <summary>Writes Object spawn OR SyncMessage to a Message Queue (either TCP or UDP).</summary>
		public virtual void WriteToStream(BinaryWriter writer, ReadWriteMode mode) {
			// A full write is the spawn message: it registers the object and sends id and scale,
			// which update writes leave out.
			if(mode == ReadWriteMode.Full) {
				MultiplayerSystem.Instance.ObjectManager.Register(this);
				writer.WriteNumberMostlySmallerThan16Bit(NetworkId);
				Scale.Save(writer);
			}

			// The write order here must match ReadFromStream exactly: flags, position, then only
			// the Z orientation.
			CompressionHelper.WriteCompressedBools(writer, IsActive, IsVisible);
			CompressionHelper.WriteCompressedPosition(writer, Position);
			CompressionHelper.WriteCompressedOrientation(writer, Orientation.Z);

		}

		/// <summary>
		/// Clients read an object message
		/// </summary>
		public virtual void ReadFromStream(BinaryReader reader, ReadWriteMode mode) {
			bool isActive = false;
			bool isVisible = false;

			if(mode == ReadWriteMode.Full) {
				NetworkId = reader.ReadNumberMostlySmallerThan16Bit();
				// Registered only after reading the id, so the object manager sees the server's id
				// rather than -1.
				MultiplayerSystem.Instance.ObjectManager.Register(this);
				Scale = Vector.LoadProperty(reader);

				CompressionHelper.ReadCompressedBools(reader, out isActive, out isVisible);
				IsActive = isActive;
				IsVisible = isVisible;

				// The current Z is passed in as the height, since the compressed position does not
				// carry it.
				Position = CompressionHelper.ReadCompressedPosition(reader, Position.Z);
				float z = CompressionHelper.ReadCompressedOrientation(reader);
				// Only the Z angle was sent, so the direction is rebuilt from that angle alone.
				Matrix rotationMatrix = Matrix.CreateRotationZYX(0f, 0f, -z);
				Direction = -rotationMatrix.Up;

			}
			else {
				CompressionHelper.ReadCompressedBools(reader, out isActive, out isVisible);
				IsActive = isActive;
				IsVisible = isVisible;

				Vector position = CompressionHelper.ReadCompressedPosition(reader, Position.Z);
				float z = CompressionHelper.ReadCompressedOrientation(reader);
				Matrix rotationMatrix = Matrix.CreateRotationZYX(0f, 0f, -z);
				Vector direction = -rotationMatrix.Up;

				ServerPosition = position;
				ServerDirection = direction;

				//If the own character is moved by a Keycode or so, we don't want to brutally overwrite it as a result of receiving our own
				//characters position from the server (e.g. because of collision response). So clients simply don't update their own characters
				//position. This will, as expected, result in our own character not interacting with any collision.
				//This is perhaps not the best idea.
				//Alternative: Use the position of our own character as suggestion, check for collision and apply.
				//Contra: May lead to a character position that is *never* on the servers position, e.g. if another characters/objects changes position later
				//So the ownserver characters won't be consistent with all other clients. Also see: Dark Souls networking
				if(MultiplayerSystem.Instance.Mode != MultiplayerMode.Client || !IsOwnMultiplayerCharacterOrTitan) {
					// The position is stored as a target rather than applied, so movement toward
					// it is left to code that reads RemoteTargetPosition.
					RemoteTargetPosition = position;

					Direction = direction;
				}
			}
		}

		/// <summary>Returns true if this net object is currently relevant for the given player, meaning it should be sent to that player</summary>
		public bool IsNetRelevantForPlayer(int playerNumber) {
			// Returns false until a scene exists and timers have been made, so nothing is sent
			// before the server has started.
			if(Program.RootScene == null || lastNetworkUpdateTimesPerPlayer == null) {
				//If server hasn't started yet
				return false;
			}

			// playerNumber is an index into the scene's player list, not a network id.
			BasePlayer player = Program.RootScene.Players[playerNumber];
			if(player == null) {
				return false;
			}

			int netId = player.NetworkId;

			// A player not yet seen by Tick has no timer, so nothing is sent to them until the
			// next server tick adds one.
			if(!lastNetworkUpdateTimesPerPlayer.ContainsKey(netId)) {
				return false;
			}

			// From here player is the unit the player controls, whose camera position is used for
			// the distance check.
			player = player.ActivePlayerUnit;

			if(alwaysSync
				|| NetworkId == netId
				|| (lastNetworkUpdateTimesPerPlayer != null && lastNetworkUpdateTimesPerPlayer[netId] > MinNetworkUpdateTime)
				|| Vector.DistanceSquared(player.ClientCameraPosition, Position) < MinDistanceSqForSync) {

				// Sending resets this player's timer, so the time-based condition next fires after
				// MinNetworkUpdateTime has passed again.
				lastNetworkUpdateTimesPerPlayer[netId] = 0f;
				return true;
			}

			return false;
		}
		#endregion

		#region ToString method
		/// <summary>
		/// Returns the name name of the current entity as string.
		/// </summary>
		/// <returns>Name of entity.</returns>
		public override string ToString() {
			return this.Name;
		}
		#endregion
	}
}
