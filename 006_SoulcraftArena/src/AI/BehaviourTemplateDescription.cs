namespace SoulcraftArena.AI
{
}
