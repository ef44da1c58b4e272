using SoulcraftArena.Billing.Shop;

namespace SoulcraftArena.Billing
{
}
