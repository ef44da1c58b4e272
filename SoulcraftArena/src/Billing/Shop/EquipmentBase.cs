namespace SoulcraftArena.Billing.Shop
{
}
