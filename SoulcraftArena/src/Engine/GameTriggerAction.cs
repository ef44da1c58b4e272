/*
 * Names four trigger actions: titan skill, recall, hero info and item shop.
 */
namespace SoulcraftArena.Engine
{
    public enum GameTriggerAction
    {
        TitanSkill,
        Recall,
        HeroInfo,
        ItemShop
    }
}
