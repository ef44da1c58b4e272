/*
 * Maps Java class names in the com/jirbo/adcolony package to managed types for the Android interop
 * runtime. RegisterPackages hands the runtime the package prefix together with a converter that
 * calls the package lookup. On the first lookup, that method builds a shared table of
 * "javaName:managedName" entries, then resolves the requested class through Lookup.
 */
using System;
using Android.Runtime;

namespace Java.Interop {
	class __TypeRegistrations {
		/// <summary>
		/// Stays null until the first package lookup fills it; later lookups reuse the same array.
		/// </summary>
		static string[] package_com_jirbo_adcolony_mappings;

		public static void RegisterPackages ()
		{
			// The package array and the converter array are matched by position, so the single
			// prefix here pairs with the single converter below.
			global::Java.Interop.TypeManager.RegisterPackages (
					new string[]{
						"com/jirbo/adcolony",
					},
					new Converter<string,Type>[]{
						(klass) => {
							return lookup_com_jirbo_adcolony_package (klass);
						},
					});
		}

		/// <summary>
		/// Returns null when the mapping table has no entry for javaType, or when Type.GetType
		/// cannot resolve the mapped name.
		/// </summary>
		static Type Lookup (string[] mappings, string javaType)
		{
			string t = global::Java.Interop.TypeManager.LookupTypeMapping (mappings, javaType);
			return t == null ? null : Type.GetType (t);
		}
		/// <summary>
		/// Java nested classes written with '$', as in ADCData$FalseValue, map to managed nested
		/// names written with '/', as in ADCData/FalseValue.
		/// </summary>
		private static Type lookup_com_jirbo_adcolony_package (string klass)
		{
			if (package_com_jirbo_adcolony_mappings == null) {
				package_com_jirbo_adcolony_mappings = new string[] {
					"com/jirbo/adcolony/ADCData:AdColonyDelta.ADCData",
					"com/jirbo/adcolony/ADCData$FalseValue:AdColonyDelta.ADCData/FalseValue",
					"com/jirbo/adcolony/ADCData$IntegerValue:AdColonyDelta.ADCData/IntegerValue",
					"com/jirbo/adcolony/ADCData$List:AdColonyDelta.ADCData/List",
					"com/jirbo/adcolony/ADCData$NullValue:AdColonyDelta.ADCData/NullValue",
					"com/jirbo/adcolony/ADCData$RealValue:AdColonyDelta.ADCData/RealValue",
					"com/jirbo/adcolony/ADCData$StringValue:AdColonyDelta.ADCData/StringValue",
					"com/jirbo/adcolony/ADCData$Table:AdColonyDelta.ADCData/Table",
					"com/jirbo/adcolony/ADCData$TrueValue:AdColonyDelta.ADCData/TrueValue",
					"com/jirbo/adcolony/ADCData$Value:AdColonyDelta.ADCData/Value",
					"com/jirbo/adcolony/ADCImage:AdColonyDelta.ADCImage",
					"com/jirbo/adcolony/AdColony:AdColonyDelta.AdColony",
					"com/jirbo/adcolony/AdColony$AdvertisingIdTask:AdColonyDelta.AdColony/AdvertisingIdTask",
					"com/jirbo/adcolony/AdColonyAd:AdColonyDelta.AdColonyAd",
					"com/jirbo/adcolony/AdColonyBrowser:AdColonyDelta.AdColonyBrowser",
					"com/jirbo/adcolony/AdColonyBrowser$ButtonOverlay:AdColonyDelta.AdColonyBrowser/ButtonOverlay",
					"com/jirbo/adcolony/AdColonyBrowser$LoadingView:AdColonyDelta.AdColonyBrowser/LoadingView",
					"com/jirbo/adcolony/AdColonyBrowser$ShadowOverlay:AdColonyDelta.AdColonyBrowser/ShadowOverlay",
					"com/jirbo/adcolony/AdColonyException:AdColonyDelta.AdColonyException",
					"com/jirbo/adcolony/AdColonyFullscreen:AdColonyDelta.AdColonyFullscreen",
					"com/jirbo/adcolony/AdColonyOverlay:AdColonyDelta.AdColonyOverlay",
					"com/jirbo/adcolony/AdColonyV4VCAd:AdColonyDelta.AdColonyV4VCAd",
					"com/jirbo/adcolony/AdColonyV4VCReward:AdColonyDelta.AdColonyV4VCReward",
					"com/jirbo/adcolony/AdColonyVideoAd:AdColonyDelta.AdColonyVideoAd",
					"com/jirbo/adcolony/AdColonyVideoDialog:AdColonyDelta.AdColonyVideoDialog",
					"com/jirbo/adcolony/ADCStorage:AdColonyDelta.ADCStorage",
					"com/jirbo/adcolony/ADCVideo:AdColonyDelta.ADCVideo",
					"com/jirbo/adcolony/ADCVideo$LoadingView:AdColonyDelta.ADCVideo/LoadingView",
					"com/jirbo/adcolony/BuildConfig:AdColonyDelta.BuildConfig",
					"com/jirbo/adcolony/R:AdColonyDelta.R",
					"com/jirbo/adcolony/R$anim:AdColonyDelta.R/Anim",
					"com/jirbo/adcolony/R$attr:AdColonyDelta.R/Attr",
					"com/jirbo/adcolony/R$layout:AdColonyDelta.R/Layout",
					"com/jirbo/adcolony/R$string:AdColonyDelta.R/String",
				};
			}
			// The Java name is passed through unchanged, with slashes as package separators, as in
			// com/jirbo/adcolony/AdColonyAd.
			return Lookup (package_com_jirbo_adcolony_mappings, klass);
		}
	}
}
