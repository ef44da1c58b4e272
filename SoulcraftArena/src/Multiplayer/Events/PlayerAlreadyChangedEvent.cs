/*
 * Handles an already-completed hero change on the client. On the game scene, with an own character
 * present, it clears both waiting flags and switches the scene to the Start state instead of hero
 * selection.
 */
namespace SoulcraftArena.Multiplayer.Events
{
    /// <summary>
    /// The player already changed event.
    /// </summary>
    public class PlayerAlreadyChangedEvent : BaseNetworkEvent
    {
        /// <summary>
        /// The execute.
        /// </summary>
        public override void Execute()
        {
            UI.Scenes.GameScene gScene = Program.OverrideScene as UI.Scenes.GameScene;
            // Does nothing when another scene is shown or there is no own character.
            if (gScene != null && MultiplayerSystem.Instance.OwnCharacter != null)
            {
                gScene.WaitingForChangeSuccess = false;
                MultiplayerSystem.Instance.OwnCharacter.WaitingForHeroSelection = false;
                gScene.ChangeGameState(UI.Scenes.GameStateType.Start);
            }
        }
    }
}
