/*
 * Enumerates the game's abstract input actions: skill slots, panel toggles, help and menu, hero
 * and camera movement, menu navigation, automation toggles, surrender and recall, mouse and camera
 * modes, and quit, start and jump.
 */
namespace SoulcraftArena.Engine
{
    public enum GameInputAction
    {
        FirstSkill,
        SecondSkill,
        ThirdSkill,
        /// <summary>
        /// Declared before FourthSkill, so TitanSkill is 3 and FourthSkill is 4.
        /// </summary>
        TitanSkill,
        FourthSkill,
        
        HeroInfo,
        ItemShop,
        SkillCake,
        SkillUpgradePanel,
        EmoticonsPanel,

        Help,
        Menu,
        GameStats,
        
        MoveUp,
        MoveDown,
        MoveLeft,
        MoveRight,
        Move,
        ToggleCameraFreeMovement,
        MoveCamera,
        MoveCameraUp,
        MoveCameraDown,
        MoveCameraLeft,
        MoveCameraRight,

        MenuAction,
        MenuBack,
        MenuInfo,
        MenuPadLeft,
        MenuPadRight,
        MenuPadUp,
        MenuPadDown,
        MenuNextTab,
        MenuPrevTab,
        MenuNextPage,
        MenuPrevPage,

        ToggleAutoSkill,
        ToggleAutoBuy,

        Surrender,
        SurrenderConfirm,
        Recall,

        MouseToggleMove,
        CameraFreeMoveHold,

        Quit,
        Start,
        Jump
    }
}
