/*
 * Wraps a list of child components read from an external XML source named by Name. Activation,
 * deactivation, rendering, ticking and activation-data streaming are forwarded to those children.
 * Two separate sets of clones are kept: the regular list and a server list. IsInServerMode chooses
 * the server list for the own multiplayer character or titan on a client when the IsActiveByServer
 * flag is set. The XML load and the client-mode stream read each rebuild the server list by
 * cloning the regular one, and only the regular list is streamed and preloaded.
 */
using System.Collections.Generic;
using System.IO;
using Delta.ContentSystem.Xml;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Engine;

namespace SoulcraftArena.Components
{
	public class ExternalComponent : BaseStructureComponent
	{
		private const string ExternalComponentKeyword = "ExternalComponent";
		private const string ComponentListKeyword = "ComponentList";
		private const string NameProperty = "Name";

		public string Name { get; set; }

		/// <summary>
		/// If true, server sided component is used (instead of regular)
		/// </summary>
		public bool IsInServerMode
		{
			get
			{
				// The null checks come first so that GetUnit is never called on missing properties
				// or without a multiplayer system.
				if (ComponentProperties != null && MultiplayerSystem.Instance != null && ComponentProperties.GetUnit (ComponentUnitType.Caster) != null)
				{
					BaseUnit caster = ComponentProperties.GetUnit (ComponentUnitType.Caster);
					// All three conditions must hold: client mode, the caster being the own
					// character or titan, and the server-activated flag. Otherwise the regular
					// list is used.
					if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client
					    && caster != null && ComponentProperties.GetUnit (ComponentUnitType.Caster).IsOwnMultiplayerCharacterOrTitan
					    && ComponentProperties.GetBoolean (ComponentBooleanType.IsActiveByServer))
					{
						return true;
					}
				}
				
				return false;
			}
		}

		/// <summary>
		/// components is the source list; componentsServer holds clones of it, so state changed in
		/// one list's children does not reach the other's.
		/// </summary>
		private IList<BaseComponent> components;
		private IList<BaseComponent> componentsServer;

		/// <summary>
		/// The list is chosen again on every access, so if the server-mode conditions change
		/// between Activate and Deactivate, the calls reach different child sets.
		/// </summary>
		protected IList<BaseComponent> currentComponentList
		{
			get
			{
				if (IsInServerMode)
				{
					return componentsServer;
				} else
				{
					return components;
				}
			}
		}

		public ExternalComponent ()
		{
		}

		public override void Activate ()
		{
			ActivateComponents (currentComponentList);
		}
		
		public override void Deactivate ()
		{
			DeactivateComponents (currentComponentList);
			// Children are deactivated before the base deactivation runs.
			base.Deactivate ();
		}
		
		public override void Render ()
		{
			RenderComponents (currentComponentList);
			base.Render ();
		}
		
		public override void Tick ()
		{
			TickComponents (currentComponentList);
		}

		/// <summary>
		/// Load from the node
		/// </summary>
		/// <param name="documentNode">
		///  The document node.
		/// </param>
		private void Load (XmlNode documentNode)
		{
			// A null node, or a root whose name is not ExternalComponent, is ignored and both
			// lists stay as they were.
			if (documentNode != null && documentNode.Name.Equals (ExternalComponentKeyword))
			{
				XmlInfo info = new XmlInfo (documentNode);
				// If the list comes back null, componentsServer keeps its previous contents.
				components = info.ListFromXml<BaseComponent> (documentNode, ComponentListKeyword);
				if (components != null)
				{
					componentsServer = new List<BaseComponent> ();
					foreach (BaseComponent component in components)
					{
						componentsServer.Add (component.Clone ());
					}
				}
				info.LoadSaveFinished ();
			}
		}

		public override XmlNode SaveToXml (XmlNode parentNode, XmlInfo info)
		{
			XmlNode thisNode = base.SaveToXml (parentNode, info);

			thisNode.AddAttribute (NameProperty, Name);
			
			return thisNode;
		}

		public override void LoadFromXml (XmlNode node, XmlInfo info)
		{
			base.LoadFromXml (node, info);

			Name = node.GetAttribute (NameProperty);
			// A name ending in ".xml" or containing a slash or backslash is loaded as a file path,
			// for example "Effects/Fire.xml". Any other name, for example "FireEffect", is loaded
			// as content through XmlContent.
			if (Name.EndsWith (".xml") || Name.Contains ("/") || Name.Contains ("\\"))
			{
				XmlNode xmlData = XmlNode.LoadFile (Name);
				Load (xmlData);
			} else
			{
				XmlContent resource = new XmlContent (Name);
				Load (resource.XmlData);	
			}
		}

		public override void WriteActivationDataToStream (BinaryWriter writer)
		{
			base.WriteActivationDataToStream (writer);

			// Each side picks its own list through its own IsInServerMode. The children write and
			// read their data in list order, so the reader consumes the bytes in the order its
			// list gives.
			foreach (BaseComponent component in currentComponentList)
			{
				component.WriteActivationDataToStream (writer);
			}
		}
		
		public override void ReadActivationDataFromStream (BinaryReader reader)
		{
			base.ReadActivationDataFromStream (reader);

			foreach (BaseComponent component in currentComponentList)
			{
				component.ReadActivationDataFromStream (reader);
			}
		}

		public override void WriteToStream (BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream (writer, mode);

			if (mode == ReadWriteMode.Client)
			{
				// Only the regular list is streamed. The reading side rebuilds the server list by
				// cloning what it receives.
				ObjectHelper.ListToStream (writer, mode, components);
			}
		}

		public override void ReadFromStream (BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream (reader, mode);

			if (mode == ReadWriteMode.Client)
			{
				components = ObjectHelper.ListFromStream<BaseComponent> (reader, mode);
				if (components != null)
				{
					componentsServer = new List<BaseComponent> ();
					foreach (BaseComponent component in components)
					{
						componentsServer.Add (component.Clone ());
					}
				}
			}
		}

		public override void GetPreloadData (LowLevelPreloadData data)
		{
			base.GetPreloadData (data);

			if (components != null)
			{
				foreach (BaseComponent component in components)
				{
					// Each child is given this component's properties before preloading, so its
					// parameters resolve against the same context.
					component.ComponentProperties = ComponentProperties;
					component.GetPreloadData (data);
				}
			}
		}

		public override BaseComponent Clone ()
		{
			ExternalComponent result = base.Clone () as ExternalComponent;
			result.components = new List<BaseComponent> ();
			result.componentsServer = new List<BaseComponent> ();
			// Every source child is cloned twice, once for each list, so the clone's two lists
			// also share no instances with each other or with this component.
			foreach (BaseComponent component in components)
			{
				result.components.Add (component.Clone ());
				result.componentsServer.Add (component.Clone ());
			}
			
			return result;
		}
	}
}
