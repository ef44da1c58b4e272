/*
 * Savegame sync status: idle, wanted, in progress or failed.
 */
using Delta.Engine;

using SoulcraftArena.Player;

namespace SoulcraftArena.UI.Scenes
{
    public enum SyncSavegameState
    {
        Idle,
        SyncWanted,
        SyncInProgress,
        SyncFailed
    }
}
