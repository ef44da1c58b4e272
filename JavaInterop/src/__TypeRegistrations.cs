/*
 * Registers two Java package prefixes with TypeManager, each paired with a delegate that turns a
 * Java class name into a managed Type. Each delegate builds its mapping array on first use, and
 * Lookup resolves the managed type name from it, returning null when nothing matches.
 */
using System;

namespace Java.Interop {
	class __TypeRegistrations {

		static string[] package_android_support_v7_appcompat_mappings;
		static string[] package_android_support_v7_widget_mappings;

		public static void RegisterPackages ()
		{
			// Package names and converters pair up by position, so both arrays must stay in the
			// same order.
			TypeManager.RegisterPackages (
					new string[] {
						"android/support/v7/appcompat",
						"android/support/v7/widget",
					},
					new Converter <string, Type>[] {
						lookup_android_support_v7_appcompat_package,
						lookup_android_support_v7_widget_package,
					}
			);
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			var mapping = TypeManager.LookupTypeMapping (mappings, javaType);
			if (mapping == null)
				return null;
			// Type.GetType returns null rather than throwing when the named type cannot be loaded.
			return Type.GetType (mapping);
		}

		static Type lookup_android_support_v7_appcompat_package (string klass)
		{
			// The array is built on the first lookup and reused afterwards.
			if (package_android_support_v7_appcompat_mappings == null) {
				package_android_support_v7_appcompat_mappings = new string[]{
					
					"android/support/v7/appcompat/BuildConfig:Android.Support.V7.AppCompat.BuildConfig",
				};
			}
			return Lookup (package_android_support_v7_appcompat_mappings, klass);
		}

		static Type lookup_android_support_v7_widget_package (string klass)
		{
			if (package_android_support_v7_widget_mappings == null) {
				// Each entry is "javaName:managedName"; here the nested Java class
				// ThemedSpinnerAdapter$Helper maps to the flattened managed name
				// ThemedSpinnerAdapterHelper.
				package_android_support_v7_widget_mappings = new string[]{
					
					"android/support/v7/widget/ThemedSpinnerAdapter$Helper:Android.Support.V7.Widget.ThemedSpinnerAdapterHelper",
				};
			}
			return Lookup (package_android_support_v7_widget_mappings, klass);
		}
	}
}
