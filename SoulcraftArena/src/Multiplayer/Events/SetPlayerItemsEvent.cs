/*
 * Synchronizes a player's owned items and spent souls to clients. The non-client side turns the
 * player's OwnedItems keys into one flag per equipment slot, and clients rebuild OwnedItems from
 * those flags and, for their own character, refresh the shop page.
 */
using System.IO;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Equipment;
using SoulcraftArena.UI.Scenes;
using SoulcraftArenaServerDatatypes;


namespace SoulcraftArena.Multiplayer.Events
{
	public class SetPlayerItemsEvent : BaseNetworkWithIdEvent
	{
		public bool[] Owned { get; set; }
		public int UsedSouls { get; set; }
		public bool NewItem { get; set; }
		public int NewItemIndex { get; set; }

		public SetPlayerItemsEvent() : this(null, false, 0)
		{
			
		}

		public SetPlayerItemsEvent(BasePlayer targetPlayer, bool setNewItem, int setNewItemIndex)
		{
			// No length is sent, so ReadFromStream relies on the array being sized from the same
			// constant on both sides.
			Owned = new bool[EquipmentManager.MaxEquipableItems];

			NewItem = setNewItem;
			NewItemIndex = setNewItemIndex;

			// Outside client mode the flags come from the dictionary keys; for example, keys 0 and
			// 2 give true, false, true, and false for every later slot.
			if (MultiplayerSystem.Instance.Mode != MultiplayerMode.Client)
			{
				UsedSouls = targetPlayer.UsedSouls;

				for (int i = 0; i < Owned.Length; ++i)
				{
					if (targetPlayer.OwnedItems.ContainsKey(i))
					{
						Owned[i] = true;
					}
					else
					{
						Owned[i] = false;
					}
				}
			}

			if (targetPlayer != null)
			{
				MultiplayerSystem.Instance.ObjectManager.Register(targetPlayer);
				NetworkIdList.Add(targetPlayer.NetworkId);
			}

		}

		public override void Execute()
		{
			if (!MultiplayerSystem.IsClient)
				return;

			var targetCharacter = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(NetworkIdList[0]);

			if (targetCharacter == null)
				return;

			targetCharacter.UsedSouls = UsedSouls;
			// Cleared before refilling, so slots that are no longer flagged are dropped.
			targetCharacter.OwnedItems.Clear();
			targetCharacter.WaitForServerBuyItem = false;

			if (MultiplayerSystem.Instance.OwnCharacter == targetCharacter)
			{
				if (Setup.AutoUpgradeItems && NewItem)
				{
					Engine.Sound.Play("buyitemingame");

					targetCharacter.ShowAutoBuyItemMessage(NewItemIndex);
				}
			}


			for (int i = 0; i < Owned.Length; ++i)
			{
				if (Owned[i])
				{
					var item = targetCharacter.GetItem(i);

					if (item != null)
					{
						targetCharacter.OwnedItems.Add(i, item);
					}

					if (targetCharacter == MultiplayerSystem.Instance.OwnCharacter)
					{
						(Program.OverrideScene as GameScene).PlayerHud.ItemShopPanel.UpdatePageContent();
					}
				}
			}

		}
		/// <summary>
		/// The payload after the ids is a four-byte UsedSouls, one byte per flag, the NewItem byte
		/// and, only if that is set, a four-byte index; with a hypothetical six slots that is 11
		/// bytes, or 15 with a new item.
		/// </summary>
		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);


			writer.Write(UsedSouls);
			for (int i = 0; i < Owned.Length; ++i)
			{
				writer.Write(Owned[i]);
			}
			writer.Write(NewItem);
			if (NewItem)
				writer.Write(NewItemIndex);
		}


		public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream(reader, mode);

			UsedSouls = reader.ReadInt32();

			for (int i = 0; i < Owned.Length; ++i)
			{
				Owned[i] = reader.ReadBoolean();
			}
			NewItem = reader.ReadBoolean();
			if (NewItem)
				NewItemIndex = reader.ReadInt32();
		}
	}
}
