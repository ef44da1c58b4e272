/*
 * Reads the current skill, its caster and the server-activation flag from the shared component
 * properties, then drives the skill by the input type of its current action. Released input resets
 * the input, cancels the skill and fires it toward the caster's client direction. Prepare input
 * fires only when the skill can activate and a player caster is neither stunned nor silenced. It
 * also needs this process to be the server or a client that owns the caster. Every other input
 * type cancels and fires using the server flag. Tick does nothing, so all work happens in
 * Activate.
 */
using SoulcraftArena.Controller;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Skills;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
  public class ActivateSkillComponent : BaseComponent
  {
    public override void Activate()
    {
      ActiveSkill skill = ComponentProperties.GetSkill(ComponentSkillType.CurrentSkill);
      BaseUnit activateUnit = ComponentProperties.GetUnit(ComponentUnitType.Caster);
      bool isActiveByServer = ComponentProperties.GetBoolean(ComponentBooleanType.IsActiveByServer);

      // With no skill or caster, or when the skill has no current action, Activate returns with no
      // effect.
      if (skill != null && activateUnit != null)
      {
        if (skill.MainSkillActionContainer.CurrentSkillAction != null)
        {
          // do what input says
          InputType inputType = skill.MainSkillActionContainer.CurrentSkillAction.InputInfo.Type;
          switch (inputType)
          {
              // release -> activate for example a projectile
            case InputType.Released:
              skill.ResetInput();
              skill.Cancel(isActiveByServer);
              skill.Activate(isActiveByServer, activateUnit.ClientDirection);
              return;
            case InputType.Prepare:
              if (!skill.CanActivate)
                return;
              // Stun and silence are read through the caster cast to BasePlayer, so a caster that
              // is not a player skips this check.
              BasePlayer player = ComponentProperties.GetUnit(ComponentUnitType.Caster) as BasePlayer;
              BaseUnit targetUnit = ComponentProperties.GetUnit(ComponentUnitType.Target);
              if (player != null && (player.StatProperties.HasBuff(BuffType.Stun) || player.StatProperties.HasBuff(BuffType.Silence)))
                return;
              // On a client only the locally owned character or titan sends a
              // ClientSkillActivateEvent with the target and facing angle before activating
              // locally; in any mode other than Client or Server nothing fires.
              if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
              {
                if (activateUnit != null && activateUnit.IsOwnMultiplayerCharacterOrTitan)
                {
                  MultiplayerSystem.Instance.EventManager.AddSendEvent(new ClientSkillActivateEvent(skill.Type, targetUnit, AngleHelper.AngleFromDirection(activateUnit.Direction)));
                  skill.Activate(false, activateUnit.Direction);
                }
              }
              else if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server)
              {
                skill.Activate(false, activateUnit.Direction);
              }
              break;
            default:
              skill.Cancel(isActiveByServer);
              skill.Activate(isActiveByServer, activateUnit.Direction);
              break;              
          }
        }
      }
    }
    public override void Tick()
    {
    }
  }
}
