using Delta.Utilities.Helpers.Threading;
using Android.Util;
using Java.Security;
using Java.Lang;

namespace SoulcraftArena.Billing.Android
{
}
