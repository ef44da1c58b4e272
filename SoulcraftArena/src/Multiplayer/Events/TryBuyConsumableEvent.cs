/*
 * Server handler for a client's request to buy a consumable skill. It resolves the sending
 * client's player and the skill from the first network id, then charges the skill's gold cost. It
 * then tells clients to use the skill and uses it locally.
 */
namespace SoulcraftArena.Multiplayer.Events
{
	using Skills;

	using SoulcraftArenaServerDatatypes;
    using Tracking;

	public class TryBuyConsumableEvent : BaseNetworkWithIdEvent
	{
		private ActiveSkill skill;

	    public TryBuyConsumableEvent ()
            : this(null)
	    {
	    }

        public TryBuyConsumableEvent(ActiveSkill setSkill)
		{
			skill = setSkill;
			if ( skill != null )
			{
				MultiplayerSystem.Instance.ObjectManager.Register ( skill );
				this.NetworkIdList.Add ( skill.NetworkId );
			}
		}

		public override void Execute ()
		{
			if ( !MultiplayerSystem.IsServer )
			{
				return;
			}

			Entities.Units.Player.BasePlayer player = MultiplayerSystem.Instance.GetPlayer ( Client );
			if ( player == null )
			{
				return;
			}

			// Fetch skill
			skill = MultiplayerSystem.Instance.ObjectManager.Get<ActiveSkill> ( NetworkIdList [ 0 ] );
			if ( skill == null )
			{
				return;
			}

			// Check if skill is not equipped
			if ( player.SkillSystem.Skills [ 5 ] == skill )
			{
				//Skill is already equipped, cant buy more
				return;
			}

			// The cost value is cast to int, dropping any fraction; for example, 49.9 becomes 49.
			int GoldCost = (int)(skill.MainSkillActionContainer.GetValue ( SkillValueType.ConsumableGoldCost ));

			//Check if player has enough gold
			if ( player.TryPayGold ( GoldCost, TrackingMainCategory.IngameConsumable ))
			{
				string SkilLKeyValue = "";

				// A linear search for the key under which the skill sits in the player's skill
				// list; the first match wins.
				foreach ( var Pair in player.SkillSystem.SkillList )
				{
					if ( Pair.Value == skill )
					{
						SkilLKeyValue = Pair.Key;
						break;
					}
				}

				// The UseSkillEvent is queued for clients before the server applies the same key
				// itself.
				MultiplayerSystem.Instance.EventManager.AddSendEvent ( new UseSkillEvent ( player, SkilLKeyValue ) );
				player.SkillSystem.UseSkill ( SkilLKeyValue );
			}
		}
	}
}
