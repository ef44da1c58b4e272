/*
 * Minimal game mode that only forwards its level name to BaseGameMode, returns false for every new
 * client, and does nothing when a level starts, not even calling the base.
 */
using Delta.Utilities.Helpers.Networking;

namespace SoulcraftArena.Level.GameModes
{
    public class SingleLaneGameMode : BaseGameMode
    {
        #region Public Constructors

        public SingleLaneGameMode()
        {
        }

        public SingleLaneGameMode(string levelName) : base(levelName)
        {
        }

        #endregion

        #region Public Methods

        public override bool HandleNewPlayer(ClientData client)
        {
            return false;
        }

        public override void PrepareLevelStart(bool isSecondPlayerJoining = false)
        {
        }

        #endregion
    }
}
