/*
 * Defines a level entity that, when activated, resets its optional TriggerAction's timer and
 * removes itself from the level unless it is multi-use. The action follows the trigger. It gets
 * the same parent level and is placed one unit off in X and Y when assigned outside loading. It is
 * also offered for picking, drawn with a line from the trigger, and saved, loaded and streamed
 * together with the trigger. Triggers are drawn only in debug rendering.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Delta.Engine;
using Delta.Rendering.Basics.Drawing;
using Delta.Rendering.Models;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArena.Level;
using SoulcraftArena.Multiplayer;
using DORTEVIKInterfaces;
using Delta.Utilities.Datatypes.Collisions;
using Android.Runtime;

namespace SoulcraftArena.Entities.Trigger
{
	/// <summary>
	/// Base class for all triggers.
	/// </summary>
	[Preserve( AllMembers = true )]
	public abstract class BaseTrigger : BaseEntity, IReferenceValueSupplier
	{

		#region Properties

		/// <summary>
		/// This unit box mesh is created on the first get and then shared by all triggers.
		/// </summary>
		private static Mesh triggerMesh;
		private static Mesh TriggerMesh
		{
			get
			{
				if( triggerMesh == null )
				{
					triggerMesh = Mesh.CreateBox( "TriggerBox", 1f, 1f, 1f, new Delta.ContentSystem.Graphics.MaterialData() );
				}
				return triggerMesh;
			}
			set
			{
				triggerMesh = value;
			}
		}

		[Browsable( false )]
		public override SoulcraftLevel ParentLevel
		{
			get
			{
				return base.ParentLevel;
			}
			set
			{
				base.ParentLevel = value;

				// This keeps an earlier assigned action on the same level whenever the trigger
				// moves to another level.
				if( action != null )
				{
					action.ParentLevel = ParentLevel;
				}
			}
		}

		[Category( "Trigger" ), Description( "If this trigger will stay after activation or be removed" ), Browsable( true )]
		public bool IsMultiUse { get; set; }

		private const string IsMultiUseProperty = "IsMultiUse";
		#endregion

		#region Trigger Actions
		private TriggerAction action;

		/// <summary>
		/// This is true only while an action is loaded from XML, so the Action setter keeps the
		/// loaded position instead of moving the action next to the trigger.
		/// </summary>
		protected bool currentlyLoading;

		[Category( "Trigger" ), Description( "Action which will be executed when trigger is activated" ), Browsable( true )]
		public TriggerAction Action
		{
			get
			{
				return action;
			}
			set
			{
				action = value;
				if( action != null )
				{
					action.ParentLevel = ParentLevel;
					if( !currentlyLoading )
					{
						// For example, a trigger at (3,4,0) places a newly assigned action at
						// (4,5,0).
						action.Position = Position + Vector.UnitX + Vector.UnitY;
					}
				}
			}
		}

		#endregion

		#region Visiblity

		public override bool IsVisible
		{
			get
			{
				// Visibility depends only on the debug flag and IsHidden; the setter ignores its
				// value.
				return Setup.RenderDebug && !IsHidden;
			}
			set
			{
				
			}
		}

		#endregion


		#region Constructors

		public BaseTrigger() : this(Vector.Zero, null)
		{
		}

		public BaseTrigger(Vector position, TriggerAction action) : base(position)
		{
			pickingBoxSize = Vector.One;

			// The setter is used so that a supplied action gets the trigger's level and a position
			// next to the trigger's position.
			Action = action;
			IsActive = true;
			Sync = SoulcraftArenaServerDatatypes.SyncMode.OneTimeSync;
		}

		#endregion

		#region Methods



		public virtual List<object> GetReferenceList(string propertyName)
		{
			return new List<object>();
		}

		public override bool ForEachPickable(PickableDelegate pickableDelegate)
		{
			// If the delegate rejects the trigger itself, the action is never offered.
			if( !base.ForEachPickable( pickableDelegate ) )
			{
				return false;
			}
			return Action == null || Action.ForEachPickable(pickableDelegate);
		}

		public void Activate()
		{
			if( Action != null )
			{
				// PrepareExecute only resets the action's elapsed time (when the level is not
				// null); it does not run the action.
				Action.PrepareExecute( ParentLevel );
			}
			// The trigger is marked inactive before the optional removal, so a multi-use trigger
			// stays in the level but shows as inactive.
			IsActive = false;
			if( !IsMultiUse )
			{
				ParentLevel.Remove(this);
			}
		}

		public override void Render()
		{
			// With a debug type filter set, triggers whose concrete type is not listed are not
			// drawn; a null filter lets all of them through.
			if (VisibleDebugTypes != null && !VisibleDebugTypes.Contains(GetType()))
			{
				return;
			}

			if( IsVisible )
			{
				base.Render();

				// The outline is yellow while the trigger is active and grey after activation.
				Box.DrawOutline(pickingBox.Min, pickingBox.Max, IsActive ? Color.Yellow : Color.Grey );

				if( Action != null )
				{
					Line.Draw(Position, Action.Position, Color.White);
					Action.Render();
				}
			}
		}

		#region Saving / Loading


		public override void LoadFromXml(XmlNode node, XmlInfo info)
		{
			base.LoadFromXml(node, info);

			// Retrieve multiuse property.
			IsMultiUse = bool.Parse(node.GetAttribute(IsMultiUseProperty, false));

			// Load trigger action if there is one.
			XmlNode childNode = node.GetChild(TriggerAction.TriggerActionKeyword, false);
			// The action child node is optional; without it, the trigger keeps whatever action it
			// already had.
			if (childNode != null)
			{
				currentlyLoading = true;
				Action = info.LoadFromXml<TriggerAction>(childNode);
				currentlyLoading = false;
			}
		}

		public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			// save basic properties first
			XmlNode node = base.SaveToXml(parentNode, info);

			// multiuse property
			node.AddAttribute(IsMultiUseProperty, IsMultiUse.ToString());

			// trigger action
			if (Action != null)
			{
				Action.SaveToXml(node, info);
			}

			return node;
		}

		#endregion

		public override void GetPreloadData(LowLevelPreloadData data)
		{
			base.GetPreloadData(data);
		}

		#region Network

		public override void WriteToStream(System.IO.BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);

			if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.CompleteUpdate)
			{
				// The single optional action is streamed as a list of zero or one items, so the
				// reader can tell whether an action exists.
				IList<TriggerAction> actions = new List<TriggerAction>();
				if (Action != null)
				{
					actions.Add(Action);
				}
				SoulcraftArena.Helpers.ObjectHelper.ListToStream<TriggerAction>(writer, mode, actions);
			}
		}

		public override void ReadFromStream(System.IO.BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
		{
			base.ReadFromStream(reader, mode);

			if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.CompleteUpdate)
			{
				IList<TriggerAction> actions = SoulcraftArena.Helpers.ObjectHelper.ListFromStream<TriggerAction>(reader, mode);
				// An empty list leaves the current action unchanged.
				if (actions.Count > 0)
				{
					Action = actions[0];
				}
			}
		}

		#endregion  // Network

		#endregion

	}
}
