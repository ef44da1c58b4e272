using Delta.Utilities.Helpers.Threading;
using Delta.UserInterface.Input;
using Android.UDK;
using Android.Util;
using Java.Security;
using Java.Lang;
using Delta.Utilities.Log;

namespace SoulcraftArena.Billing.Android
{
}
