/*
 * A level pickup that heals a living, active player within PickupRadius by HealPercentage percent
 * of his Health stat, then removes itself from the level. Only the server, or a game that is not a
 * client, decides this. IsPickedUp blocks further pickups. The server also queues a
 * RemoveFromLevelEvent so clients drop the pickup too. HealPercentage defaults to 25, is stored in
 * level XML with invariant culture and is sent only in World-mode streams.
 */
using System.Globalization;
using System.IO;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Environment;
using SoulcraftArena.Entities.Trigger;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArenaServerDatatypes;

namespace Soulcraft.Entities.Environment
{
	/// <summary>
	/// Heal pickup placed by a HealPlayerEntitySpawner: the first living player that comes within
	/// PickupRadius is healed by HealPercentage of his maximum health and the pickup leaves the level
	/// until the spawner places it again. The server (or a single player game) decides pickups.
	/// </summary>
	public class HealPlayerEntity : MeshEntity
	{
		#region Constants
		private const string HealPercentageProperty = "HealPercentage";
		public const float PickupRadius = 1.5f;
		#endregion

		#region Properties
		public float HealPercentage { get; set; }

		public bool IsPickedUp { get; set; }

		public HealPlayerEntitySpawner HealPlayerEntitySpawner { get; set; }
		#endregion

		#region Constructor
		public HealPlayerEntity()
			: base("", Vector.Zero)
		{
			HealPercentage = 25f;
		}
		#endregion

		#region Methods
		public override void Tick()
		{
			base.Tick();
			// Clients never decide pickups, and a picked, inactive or detached pickup stops
			// searching.
			if (MultiplayerSystem.IsClient || !IsActive || IsPickedUp || ParentLevel == null)
			{
				return;
			}

			ParentLevel.ForEachEntity2D(delegate(BaseEntity entity)
			{
				BasePlayer player = entity as BasePlayer;
				if (player == null || player.IsDead || !player.IsActive)
				{
					// Dead or inactive players answer true so the search goes on to the next
					// entity.
					return true;
				}
				// Example: a Health stat of 800 with HealPercentage 25 heals 200.
				player.Heal(player.StatProperties.GetStat(StatType.Health) * HealPercentage / 100f);
				PickUp();
				// Answering false after the pickup lets the search stop at this player.
				return false;
			}, Position, PickupRadius);
		}

		private void PickUp()
		{
			// Set first so every later Tick returns early.
			IsPickedUp = true;
			ParentLevel.Remove(this);
			if (MultiplayerSystem.IsServer)
			{
				MultiplayerSystem.Instance.EventManager.AddSendEvent(new RemoveFromLevelEvent(this));
			}
		}

		public override void LoadFromXml(XmlNode node, XmlInfo info)
		{
			base.LoadFromXml(node, info);
			string healPercentage = node.GetAttribute(HealPercentageProperty, false);
			// The attribute is optional. When it is missing, the constructor's 25 stays.
			if (healPercentage.Length > 0)
			{
				// Invariant culture matches SaveToXml, so "12.5" reads the same on any system
				// locale.
				HealPercentage = float.Parse(healPercentage, CultureInfo.InvariantCulture);
			}
		}

		public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			XmlNode node = base.SaveToXml(parentNode, info);
			node.AddAttribute(HealPercentageProperty, HealPercentage.ToString(CultureInfo.InvariantCulture));
			return node;
		}

		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);
			if (mode == ReadWriteMode.World)
			{
				// Only World mode carries the percentage. ReadFromStream reads it at the same spot
				// after the base data, so both sides must keep this order.
				writer.Write(HealPercentage);
			}
		}

		public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream(reader, mode);
			if (mode == ReadWriteMode.World)
			{
				HealPercentage = reader.ReadSingle();
			}
		}
		#endregion
	}
}
