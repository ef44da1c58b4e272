// Stand-in for Mono.Android namespaces that the project's files import but take nothing from.
namespace Android.Content.PM { internal static class NamespacePlaceholder { } }
namespace Android.Content.Res { internal static class NamespacePlaceholder { } }
namespace Android.Locations { internal static class NamespacePlaceholder { } }
namespace Android.Media { internal static class NamespacePlaceholder { } }
namespace Android.Net.Wifi.P2p { internal static class NamespacePlaceholder { } }
namespace Android.Nfc { internal static class NamespacePlaceholder { } }
namespace Android.Telephony { internal static class NamespacePlaceholder { } }
namespace Android.Views { internal static class NamespacePlaceholder { } }
namespace Java.Security { internal static class NamespacePlaceholder { } }
