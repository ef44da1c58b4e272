/*
 * Base for actions run by triggers: it holds a world position with a unit picking box, a delay
 * before running and a network identity. PrepareExecute resets an elapsed timer. Each TryExecute
 * call then adds the tick delta and calls Execute once the delay is exceeded. Execute reports
 * local execution in any mode other than client, or for a direct call. A server making a
 * non-direct call also queues an event for the clients. Subclasses override Execute and the save,
 * load and stream methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using Android.Runtime;
using Delta.Engine;
using Delta.PhysicsEngine;
using Delta.Rendering.Basics.Drawing;
using Delta.ContentSystem.Utilities;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;
using Delta.Utilities.Helpers.Preloading;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArena.Level;
using SoulcraftArena.Multiplayer;
using DORTEVIKInterfaces;

namespace SoulcraftArena.Entities.Trigger
{
	/// <summary>
	/// Base class for all trigger actions.
	/// </summary>
	[Preserve( AllMembers = true )]
	public abstract class TriggerAction : IXmlSavable, IPickable, IPosition, IReferenceValueSupplier, IPreloadable<LowLevelPreloadData>, SoulcraftArenaServerDatatypes.INetworkObject, SoulcraftArenaServerDatatypes.INetworkData
	{

		public const string TriggerActionKeyword = "TriggerAction";
		private const string PositionProperty      = "Position";
		private const string ActivationTimeProperty = "ActivationTime";
		
		private Vector position;

        protected BoundingBox pickingBox;		

		/// <summary>
		/// This holds the tick deltas accumulated since the last PrepareExecute, and is compared
		/// against ActivationTime.
		/// </summary>
		private float currentTime = 0;

		#region Properties

		[Category("General"), Description("Position in world space"), Browsable(true)]
		public Vector Position
		{
			get
			{
				return position;
			}
			set
			{
				position    = value;
                // The picking box is rebuilt on every position change so that picking follows the
                // action.
                pickingBox = value.CreateBoundingBox(Vector.One);
			}
		}
	
		public Vector PositionInterpolated { get; private set; }

		[Category("TriggerAction"), Description("Time after the trigger will be executed."), Browsable(true)]
		public float ActivationTime { get; set; }

		[Browsable(false)]
        public BoundingBox PickingBox
		{
			get
			{
				return pickingBox;
			}
		}

		[Browsable(false)]
		public virtual SoulcraftLevel ParentLevel { get; set; }
		#endregion

		#region Constructors

		public TriggerAction() : this(Vector.Zero)
		{
		}

		public TriggerAction(Vector position)
		{
			Position = position;
			ActivationTime = 0;
			// This starts at -1; ReadFromStream overwrites it with the id the writer sent.
			NetworkId = -1;
			Sync = SoulcraftArenaServerDatatypes.SyncMode.OneTimeSync;
		}

		#endregion

		#region Methods

		public virtual List<object> GetReferenceList(string propertyName)
		{
			List<object> refList = new List<object>();
			if (ParentLevel != null)
			{
				// Every entity in the parent level is collected, since the delegate always returns
				// true. Without a level, the list is empty.
				ParentLevel.ForEachEntity(delegate(BaseEntity entity)
				{
					refList.Add(entity); return true;
				});
			}
			return refList;
		}

        public virtual bool ForEachPickable(PickableDelegate pickableDelegate)
        {
            return pickableDelegate(this);
        }

        /// <summary>
        /// Executes the action
        /// </summary>
        /// <param name="level">Current level</param>
        /// <param name="direct">Execute immediately or send to client/server?</param>
        /// <returns>True, when local action trigger should be executed.</returns>
        public virtual bool Execute(SoulcraftLevel level, bool direct)
		{
			bool local = false;
			// For example, a server with direct false returns true and sends an event. A
			// single-player game with direct false returns true without an event. A client with
			// direct false returns false. Direct true returns true in every mode and sends
			// nothing.
			if (MultiplayerSystem.Instance.Mode != MultiplayerMode.Client || direct)
			{
				local = true;
			}
			if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server && !direct)
			{
				MultiplayerSystem.Instance.EventManager.AddSendEvent(new Multiplayer.Events.ExecuteTriggerActionEvent(this));
			}			
			return local;
		}

		public void PrepareExecute(SoulcraftLevel level)
		{
			// A null level leaves the elapsed time unchanged, so the count continues from its old
			// value.
			if( level != null )
			{
				currentTime = 0;
			}
		}

		public bool TryExecute( SoulcraftLevel level )
		{
			currentTime += Time.TickDelta;

			// The comparison is strict and the delta is added first; for example, ActivationTime
			// 0.5 with a tick delta of 0.2 executes on the third call, at 0.6.
			if (currentTime > ActivationTime)
			{
				Execute(level, false);
				return true;
			}
			return false;
		}

		public virtual void Render()
		{
			Box.DrawOutline(Position - Vector.Half, Position + Vector.Half, Color.Purple);

			Vector p = Screen.Project(Position);
			if (p.Z >= 0)
			{
				Delta.Rendering.Basics.Fonts.Font.Default.Write(new Point(p), GetType().Name);
			}
		}

		#region INetworkObject Implementation

		public int GetIdentifier(bool tellIfIdentifierNeeded)
		{
			return -1;
		}

		public void SetIdentifier(int identifier)
		{
			
		}

		#endregion

		#region Saving / Loading

		public virtual void LoadFromXml(XmlNode node, XmlInfo info)
		{
			Position = Vector.FromString(node.GetAttribute(PositionProperty, false));

			// The attribute is read only when the version check for 74 passes; otherwise,
			// ActivationTime keeps its current value.
			if (info.CheckVersion(74))
			{
				ActivationTime = float.Parse( node.GetAttribute( ActivationTimeProperty, false ), CultureInfo.InvariantCulture.NumberFormat );
			}
		}

		public virtual XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			XmlNode node = info.SaveToXml<TriggerAction>(parentNode, TriggerActionKeyword, this);

			node.AddAttribute(PositionProperty, Position.ToString());
			// Invariant culture fixes the decimal separator so that LoadFromXml's invariant parse
			// reads the value back.
			node.AddAttribute( ActivationTimeProperty, ActivationTime.ToString(CultureInfo.InvariantCulture.NumberFormat));

			return node;
		}

		#endregion


		public virtual void GetPreloadData(LowLevelPreloadData data)
		{
			
		}

		#endregion


		#region Implementation of INetworkObject

		public int NetworkId
		{
			get;
			set;
		}

		public SoulcraftArenaServerDatatypes.SyncMode Sync
		{
			get;
			set;
		}

		public bool WantSync
		{
			get;
			set;
		}

		#endregion

		#region Implementation of INetworkData

		public virtual void WriteToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
		{
			// The order (NetworkId, Position, ActivationTime) must match ReadFromStream. Other
			// modes write and read nothing.
			if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.CompleteUpdate)
			{
				// register object
				MultiplayerSystem.Instance.ObjectManager.Register(this);

				// save data
                writer.Write(NetworkId);

				Position.Save(writer);
				writer.Write(ActivationTime);
			}
		}

		public virtual void ReadFromStream(BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
		{
			if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.CompleteUpdate)
			{
                NetworkId = reader.ReadInt32();

                // The id is read before registering, so the object already carries the sender's id
                // when Register is called.
                MultiplayerSystem.Instance.ObjectManager.Register(this);

				Position = Vector.LoadProperty(reader);
				ActivationTime = reader.ReadSingle();

			}
		}

		#endregion

		public bool IsNetRelevantForPlayer(int playerNumber)
		{
			return false;
		}
	}
}
