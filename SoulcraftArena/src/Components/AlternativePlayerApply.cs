/*
 * Switches a player unit to its alternative player: the server queues an AlternativePlayerEvent
 * for clients, and outside client mode the switch is made locally; non-player units are ignored.
 */
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
  public class AlternativePlayerApply : BaseTargetApply
  {
    public override void Apply(BaseUnit unit)
    {
      BasePlayer player = unit as BasePlayer;
      if (player != null)
      {
        if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server)
          MultiplayerSystem.Instance.EventManager.AddSendEvent(new AlternativePlayerEvent(player));
        if (!MultiplayerSystem.IsClient)
          player.ActivateAlternativePlayer();
      }
    }
  }
}
