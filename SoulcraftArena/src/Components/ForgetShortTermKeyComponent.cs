/*
 * When activated, removes the entry stored under a configured key from the caster's short-term
 * skill memory, and does nothing if there is no caster. The key is a ParameterString, resolved
 * against the component properties at activation time. It is saved to XML, streamed in client mode
 * and deep-copied by Clone, and ticking does nothing.
 */
using SoulcraftArena.Entities.Units;
using System.IO;
using Delta.Utilities.Xml;
using SoulcraftArena.Memory;
using SoulcraftArena.Skills;

namespace SoulcraftArena.Components
{
	public class ForgetShortTermKeyComponent : BaseComponent
	{
		private const string KeyProperty = "Key";

		public ParameterString Key { get; set; }

		public ForgetShortTermKeyComponent ()
		{
			Key = new ParameterString ();
		}

		public override void Activate ()
		{
			BaseUnit caster = ComponentProperties.GetUnit (ComponentUnitType.Caster);
			if (caster == null)
			{
				return;
			}

			ShortTermMemory<string> memory = caster.SkillSystem.ShortTermMemory;
			// The key is resolved on each activation, so a parameter bound to component properties
			// can name a different entry each time.
			string key = ParameterString.GetValue (Key, ComponentProperties, "");

			memory.Forget (key);
		}
		
		public override void Tick ()
		{
		}
		
		public override XmlNode SaveToXml (XmlNode parentNode, XmlInfo info)
		{
			XmlNode thisNode = base.SaveToXml (parentNode, info);
			thisNode.AddAttribute (KeyProperty, Key.ToString ());
			return thisNode;
		}

		public override void LoadFromXml (XmlNode node, XmlInfo info)
		{
			base.LoadFromXml (node, info);
			Key = ParameterString.Parse (node.GetAttribute (KeyProperty, false));
		}

		public override void WriteToStream (BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
		{
			base.WriteToStream (writer, mode);
			if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.Client)
			{
				Key.WriteToStream (writer, mode);
			}
		}
		
		public override void ReadFromStream (BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
		{
			base.ReadFromStream (reader, mode);
			if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.Client)
			{
				Key.ReadFromStream (reader, mode);
			}
		}

		public override BaseComponent Clone ()
		{
			ForgetShortTermKeyComponent result = base.Clone () as ForgetShortTermKeyComponent;

			// Key is cloned so the copy's parameter is not shared with this component.
			result.Key = Key.Clone() as ParameterString;

			return result;
		}
	}
}
