/*
 * On clients with a loaded level and game mode, replaces PrimaryLaneTeamBonusCount with a zeroed
 * array of one entry per UnitTeam name.
 */
#region Using Directives

using System;

#endregion

namespace SoulcraftArena.Multiplayer.Events
{
    public class ResetGameModeEvent : BaseNetworkEvent
    {
        public ResetGameModeEvent()
        {
        }

        public override void Execute()
        {   
            if (MultiplayerSystem.IsClient)
            {
                if (Program.RootScene.Level == null || Program.RootScene.Level.GameMode == null)
                {
                    return;
                }

                // For example, three names in UnitTeam would give an array of three zeros.
                Program.RootScene.Level.GameMode.PrimaryLaneTeamBonusCount = new int[Enum.GetNames(typeof(Entities.Units.UnitTeam)).Length];
            }
        }
    }
}
