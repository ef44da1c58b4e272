/*
 * Picks target units and acts on them. Activate clears state, calls FillUnitList so a subclass can
 * gather candidates, and ticks once. Tick runs the candidates through FilterList, applies each
 * TargetApplyList applier, gives every unit its own clones of ComponentApplyList, records attacker
 * memory, and runs NoTargetComponentList when there are no targets. On a server and in the two
 * deathmatch modes, the network ids of the filtered units go into the activation data. A receiving
 * machine can then use that list unfiltered instead of choosing its own targets.
 */
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Memory;
using SoulcraftArena.Multiplayer;
using SoulcraftArenaServerDatatypes;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace SoulcraftArena.Components
{
	public abstract class BaseTargetComponent : BaseComponent
	{
		private const string FilterListKeyword = "FilterList";
		private const string TargetApplyListKeyword = "TargetApplyList";
		private const string ComponentApplyListKeyword = "ComponentApplyList";
		private const string NoTargetComponentListKeyword = "NoTargetComponentList";
		public IList<BaseFilter> FilterList { get; set; }
		public IList<BaseTargetApply> TargetApplyList { get; set; }
		public IList<BaseComponent> ComponentApplyList { get; set; }
		public IList<BaseComponent> NoTargetComponentList { get; set; }
		[Browsable(false)]
		public IList<BaseUnit> UnitList { get; set; }
		/// <summary>
		/// Maps each target unit to its own clones of ComponentApplyList. The map is rebuilt only
		/// when a tick has targets, so on ticks without targets the earlier clones keep running.
		/// </summary>
		private Dictionary<BaseUnit, List<BaseComponent>> tickingComponentList;
		/// <summary>
		/// Set after the first Tick following activation. This makes the no-target check, and the
		/// activation of the no-target components, happen at most once per activation.
		/// </summary>
		protected bool noTargetChecked;
		private bool tickNoTargetComponents;
		/// <summary>
		/// Network ids of the units that were targeted, sent in the activation data.
		/// </summary>
		private IList<int> filteredUnitNetworkIdList;
		/// <summary>
		/// Set from received activation data. While it is set, Tick works on serverUnitList and
		/// skips filtering, because that list was already filtered by the sender.
		/// </summary>
		private bool useServerUnitList;
		private IList<BaseUnit> serverUnitList;
		private bool sendOutUseServerUnitList;
		/// <summary>
		/// Set after a local activation. It makes the next ReadActivationDataFromStream throw away
		/// the list it receives, as the existing comment there explains.
		/// </summary>
		private bool dontUseActivationData;

		public BaseTargetComponent()
		{
			FilterList = new List<BaseFilter>();
			TargetApplyList = new List<BaseTargetApply>();
			ComponentApplyList = new List<BaseComponent>();
			NoTargetComponentList = new List<BaseComponent>();
			tickingComponentList = new Dictionary<BaseUnit, List<BaseComponent>>();
			UnitList = new List<BaseUnit>();
			filteredUnitNetworkIdList = new List<int>();
			serverUnitList = new List<BaseUnit>();
		}

		public sealed override void Activate()
		{
			// When the received list is used, FillUnitList is not called, so the resets it would
			// make (no-target check and id list) are done here instead.
			if (useServerUnitList)
			{
				noTargetChecked = false;
				filteredUnitNetworkIdList.Clear();
				tickNoTargetComponents = false;
				DeactivateTickingComponents();
				Tick();
			}
			else
			{
				UnitList.Clear();
				tickNoTargetComponents = false;
				DeactivateTickingComponents();
				FillUnitList();
				Tick();
				dontUseActivationData = true;
			}
		}

		public override void Tick()
		{
			var unitList = this.useServerUnitList ? serverUnitList : UnitList;
			// Filtering runs only on the local list. Each filter gets the current properties and
			// may return a new list, which is passed on to the next filter.
			if (!this.useServerUnitList && unitList.Count > 0)
			{
				foreach (var filter in FilterList)
				{
					filter.ComponentProperties = this.ComponentProperties;
					unitList = filter.Filter(unitList);
				}
			}
			TargetApplies(unitList);

			// With no targets the ticking components are not rebuilt, but the ones from earlier
			// are still ticked below.
			if (unitList.Count > 0)
			{
				ActivateTickingComponents(unitList);
			}

			TickTickingComponents();

			if (TargetApplyList != null && TargetApplyList.Count > 0)
			{
				foreach (var unit in unitList)
				{
					// Memory is only recorded between units on different teams. When a player hits
					// a unit that is not an enemy, the unit also remembers the player in
					// LastPlayerAttackers.
					var caster = this.ComponentProperties.GetUnit(ComponentUnitType.Caster);
					if (unit.Team != caster.Team)
					{
						unit.ShortTermMemory.Remember((int)MemoryCategoryType.LastAttackers, caster, 3);
						caster.ShortTermMemory.Remember((int)MemoryCategoryType.LastAttackedUnit, unit, 5);

						if (caster is BasePlayer && !unit.IsEnemy)
						{
							unit.ShortTermMemory.Remember((int)MemoryCategoryType.LastPlayerAttackers, (BasePlayer)caster, 10);
							caster.ShortTermMemory.Remember((int)MemoryCategoryType.LastAttackedUnit, unit, 5);
						}
					}
				}
			}

			if (!noTargetChecked)
			{
				// If the first tick after activation finds no targets, the no-target components
				// are forced to handle their children and are activated once. After that they are
				// ticked, rendered and deactivated together with this component.
				if (unitList.Count == 0)
				{
					tickNoTargetComponents = true;
					if (NoTargetComponentList != null && NoTargetComponentList.Count > 0)
					{
						foreach (var noTargetComponent in NoTargetComponentList)
						{
							noTargetComponent.ForceHandleChildComponents = true;
							noTargetComponent.ComponentProperties = this.ComponentProperties;
							noTargetComponent.Activate();
						}
					}
				}
				noTargetChecked = true;
			}

			if (tickNoTargetComponents && NoTargetComponentList != null && NoTargetComponentList.Count > 0)
			{
				foreach (var noTargetComponent in NoTargetComponentList)
				{
					noTargetComponent.ComponentProperties = this.ComponentProperties;
					noTargetComponent.Tick();
				}
			}

			// The filtered ids are stored for sending on a server, or in the two deathmatch modes.
			// The list is cleared only on activation, so repeated ticks add to it.
			if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server ||
				MultiplayerSystem.Instance.GameMode == MatchmakingGameMode.TeamDeathMatch ||
				MultiplayerSystem.Instance.GameMode == MatchmakingGameMode.EliteDeathMatch)
			{
				foreach (var unit in unitList)
				{
					filteredUnitNetworkIdList.Add(unit.NetworkId);
				}
				sendOutUseServerUnitList = true;
			}

			// Both lists are emptied after every tick, so a later tick with no refill has no
			// targets, and the server list is used for one tick only.
			this.UnitList.Clear();
			this.serverUnitList.Clear();
			useServerUnitList = false;
		}

		private void TargetApplies(IList<BaseUnit> unitList)
		{
			if (unitList.Count > 0)
			{
				foreach (var applier in TargetApplyList)
				{
					// A Level of 0 means the applier runs at every level. Otherwise its Level is
					// matched against the component level plus one. Example: an applier with Level
					// 3 runs only when ComponentValueType.Level is 2.
					if (applier.Level == 0 ||
						applier.Level - 1 == (int)this.ComponentProperties.GetValue(ComponentValueType.Level))
					{
						foreach (var unit in unitList)
						{
							applier.Component = this;
							applier.Apply(unit);
						}
					}
				}
			}
		}

		public override void Render()
		{
			base.Render();
			foreach (var unit in tickingComponentList.Keys)
			{
				foreach (var component in tickingComponentList[unit])
				{
					// Each clone gets the interpolated position of its unit before rendering, so
					// the visuals follow the smoothed position instead of the tick position.
					component.ComponentProperties.SetVector(ComponentVectorType.TargetPositionInterpolated, unit.PositionInterpolated);
					component.ComponentProperties.SetUnit(ComponentUnitType.ApplyTarget, unit);
					component.Render();
				}
			}

			if (tickNoTargetComponents && NoTargetComponentList != null && NoTargetComponentList.Count > 0)
			{
				foreach (var noTargetComponent in NoTargetComponentList)
				{
					noTargetComponent.ComponentProperties = this.ComponentProperties;
					noTargetComponent.Render();
				}
			}
		}

		public override void Deactivate()
		{
			base.Deactivate();
			this.sendOutUseServerUnitList = false;
			this.useServerUnitList = false;
			this.serverUnitList.Clear();
			this.UnitList.Clear();

			DeactivateTickingComponents();

			// No-target components are only deactivated if a tick actually triggered them.
			if (tickNoTargetComponents && NoTargetComponentList != null && NoTargetComponentList.Count > 0)
			{
				foreach (var noTargetComponent in NoTargetComponentList)
				{
					noTargetComponent.ComponentProperties = this.ComponentProperties;
					noTargetComponent.Deactivate();
				}
			}
		}

		/// <summary>
		/// The base version only resets the sent id list and the no-target check. Activate calls it
		/// after clearing UnitList and before Tick, so an override is where candidate units get
		/// added.
		/// </summary>
		protected virtual void FillUnitList()
		{
			filteredUnitNetworkIdList.Clear();
			noTargetChecked = false;
		}

		private void ActivateTickingComponents(IList<BaseUnit> unitList)
		{
			// The clones from the previous target set are deactivated and thrown away before new
			// ones are made.
			foreach (var unit in tickingComponentList.Keys)
			{
				foreach (var component in tickingComponentList[unit])
				{
					component.Deactivate();
				}
			}
			tickingComponentList.Clear();

			foreach (var component in ComponentApplyList)
			{
				foreach (var unit in unitList)
				{
					// One clone is made for each pair of component and unit, each with its own
					// cloned properties, so setting ApplyTarget on one does not affect the others.
					// Example: 2 apply components and 3 units give 6 clones, held as 3 keys with 2
					// clones each.
					var newComponent = component.Clone();
					newComponent.ForceHandleChildComponents = true;
					newComponent.ComponentProperties = this.ComponentProperties.Clone();
					newComponent.ComponentProperties.SetUnit(ComponentUnitType.ApplyTarget, unit);
					newComponent.Activate();

					if (tickingComponentList.ContainsKey(unit))
					{
						tickingComponentList[unit].Add(newComponent);
					}
					else
					{
						tickingComponentList.Add(unit, new List<BaseComponent>());
						tickingComponentList[unit].Add(newComponent);
					}

					if (unitList.Count == 0)
					{
						break;
					}
				}
			}
		}

		private void TickTickingComponents()
		{
			// This component's TargetPosition is saved here and written back after the loop, so
			// the value it holds afterwards is the one it had before. The keys are copied into a
			// separate list, and the loop runs over that copy.
			var oldPosition = this.ComponentProperties.GetVector(ComponentVectorType.TargetPosition);
			var unitList = new List<BaseUnit>();
			unitList.AddRange(tickingComponentList.Keys);
			foreach (var unit in unitList)
			{
				foreach (var component in tickingComponentList[unit])
				{
					component.ComponentProperties.SetVector(ComponentVectorType.TargetPosition, unit.Position);
					component.ComponentProperties.SetUnit(ComponentUnitType.ApplyTarget, unit);
					component.Tick();
				}
			}
			this.ComponentProperties.SetVector(ComponentVectorType.TargetPosition, oldPosition);
		}

		private void DeactivateTickingComponents()
		{
			foreach (var unit in tickingComponentList.Keys)
			{
				foreach (var component in tickingComponentList[unit])
				{
					// As in Render, each clone gets its unit's interpolated position and its
					// target set just before it is deactivated.
					component.ComponentProperties.SetVector(ComponentVectorType.TargetPositionInterpolated, unit.PositionInterpolated);
					component.ComponentProperties.SetUnit(ComponentUnitType.ApplyTarget, unit);
					component.Deactivate();
				}
			}
			tickingComponentList.Clear();
		}

		public override Delta.Utilities.Xml.XmlNode SaveToXml(Delta.Utilities.Xml.XmlNode parentNode, XmlInfo info)
		{
			var node = base.SaveToXml(parentNode, info);
			if (TargetApplyList != null)
			{
				info.ListToXml(node, TargetApplyListKeyword, TargetApplyList);
			}

			if (FilterList != null)
			{
				info.ListToXml(node, FilterListKeyword, FilterList);
			}

			if (ComponentApplyList != null)
			{
				info.ListToXml(node, ComponentApplyListKeyword, ComponentApplyList);
			}

			if (NoTargetComponentList != null)
			{
				info.ListToXml(node, NoTargetComponentListKeyword, NoTargetComponentList);
			}
			return node;
		}

		public override void LoadFromXml(Delta.Utilities.Xml.XmlNode node, XmlInfo info)
		{
			base.LoadFromXml(node, info);
			// Loaded appliers are pointed back at this component. The loop expects ListFromXml to
			// return a list, not null.
			this.TargetApplyList = info.ListFromXml<BaseTargetApply>(node, TargetApplyListKeyword);
			foreach (var applier in TargetApplyList)
			{
				applier.Component = this;
			}
			this.FilterList = info.ListFromXml<BaseFilter>(node, FilterListKeyword);
			this.ComponentApplyList = info.ListFromXml<BaseComponent>(node, ComponentApplyListKeyword);
			this.NoTargetComponentList = info.ListFromXml<BaseComponent>(node, NoTargetComponentListKeyword);
		}

		public override void WriteActivationDataToStream(BinaryWriter writer)
		{
			base.WriteActivationDataToStream(writer);

			// Write id list of filteres units to send it to the clients, so they don't have to create
			// their own target list.
			writer.Write(sendOutUseServerUnitList);
			// The layout is a flag, then a count, then that many ids. ReadActivationDataFromStream
			// reads them in the same order.
			writer.Write(filteredUnitNetworkIdList.Count);
			foreach (var unitNetworkId in filteredUnitNetworkIdList)
			{
				writer.Write(unitNetworkId);
			}
		}

		public override void ReadActivationDataFromStream(BinaryReader reader)
		{
			base.ReadActivationDataFromStream(reader);

			useServerUnitList = reader.ReadBoolean();

			serverUnitList.Clear();
			var numberOfUnits = reader.ReadInt32();
			for (var i = 0; i < numberOfUnits; i++)
			{
				var networkId = reader.ReadInt32();
				// Ids that the object manager cannot resolve are skipped, so serverUnitList can
				// end up shorter than numberOfUnits.
				var unit = MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(networkId);
				if (unit != null)
				{
					serverUnitList.Add(unit);
				}
			}

			if (dontUseActivationData)
			{
				// The activate data is the data of the target component on another machine.
				// The target component can filter targets, which should be done on every client, not only on the
				// server. Because of this the server needs to distrubue this filtered target list. But it must only
				// use the received target list if the received list is not the one of the server, because if received
				// list and servers list are the same, the filtering already done by the server and the filtering on the
				// client should be done too.
				dontUseActivationData = false;
				useServerUnitList = false;
				serverUnitList.Clear();
			}
		}

		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);
			if (mode == ReadWriteMode.Normal)
			{
				// The four lists are written in a fixed order, which ReadFromStream must follow
				// exactly.
				ObjectHelper.ListToStream(writer, mode, this.TargetApplyList);
				ObjectHelper.ListToStream(writer, mode, this.FilterList);
				ObjectHelper.ListToStream(writer, mode, this.ComponentApplyList);
				ObjectHelper.ListToStream(writer, mode, this.NoTargetComponentList);
			}
		}

		public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream(reader, mode);
			if (mode == ReadWriteMode.Normal)
			{
				this.TargetApplyList = SoulcraftArena.Helpers.ObjectHelper.ListFromStream<BaseTargetApply>(reader, mode);
				foreach (var applier in TargetApplyList)
				{
					applier.Component = this;
				}
				this.FilterList = SoulcraftArena.Helpers.ObjectHelper.ListFromStream<BaseFilter>(reader, mode);
				this.ComponentApplyList = SoulcraftArena.Helpers.ObjectHelper.ListFromStream<BaseComponent>(reader, mode);
				this.NoTargetComponentList = SoulcraftArena.Helpers.ObjectHelper.ListFromStream<BaseComponent>(reader, mode);
			}
		}

		public override void GetPreloadData(LowLevelPreloadData data)
		{
			base.GetPreloadData(data);
			if (TargetApplyList != null)
			{
				foreach (var applier in TargetApplyList)
				{
					applier.Component = this;
					applier.GetPreloadData(data);
				}
			}

			if (ComponentApplyList != null)
			{
				foreach (var component in ComponentApplyList)
				{
					component.ComponentProperties = this.ComponentProperties;
					component.GetPreloadData(data);
				}
			}

			if (NoTargetComponentList != null)
			{
				foreach (var noTargetComponent in NoTargetComponentList)
				{
					noTargetComponent.ComponentProperties = this.ComponentProperties;
					noTargetComponent.GetPreloadData(data);
				}
			}
		}

		public override BaseComponent Clone()
		{
			// Items from each list are cloned one by one and appended to the new component's
			// lists, so the copy does not share filters, appliers or child components with this
			// one.
			var newComponent = base.Clone() as BaseTargetComponent;
			foreach (var applier in FilterList)
			{
				var newApplier = applier.Clone();
				newComponent.FilterList.Add(newApplier);
			}

			foreach (var applier in TargetApplyList)
			{
				var newApplier = applier.Clone();
				newApplier.Component = this;
				newComponent.TargetApplyList.Add(newApplier);
			}

			foreach (var componentApplier in ComponentApplyList)
			{
				var newComponentApplier = componentApplier.Clone();
				newComponent.ComponentApplyList.Add(newComponentApplier);
			}

			foreach (var noTargetComponent in NoTargetComponentList)
			{
				var newNoTargetComponent = noTargetComponent.Clone();
				newComponent.NoTargetComponentList.Add(newNoTargetComponent);
			}
			return newComponent;
		}
	}
}
