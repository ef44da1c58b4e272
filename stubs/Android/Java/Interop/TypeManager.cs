// Stand-in for Mono.Android's Java.Interop.TypeManager and EventHelper: Java-to-managed type lookup through the
// packages that bindings register, and listener-backed .NET events.
using System;
using System.Collections.Generic;

namespace Java.Interop
{
	public static class TypeManager
	{
		static readonly Dictionary<string, List<Converter<string, Type>>> packages =
			new Dictionary<string, List<Converter<string, Type>>>();

		public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
		{
			lock (TypeManager.packages)
			{
				for (int i = 0; i < packages.Length; i++)
				{
					if (!TypeManager.packages.TryGetValue(packages[i], out var list))
					{
						TypeManager.packages.Add(packages[i], list = new List<Converter<string, Type>>());
					}
					list.Add(lookups[i]);
				}
			}
		}

		// Each entry reads "java/Name:Managed.Name"; the managed name of the entry whose Java name is javaType.
		public static string LookupTypeMapping(string[] mappings, string javaType)
		{
			foreach (string mapping in mappings)
			{
				int colon = mapping.IndexOf(':');
				if (colon == javaType.Length && string.CompareOrdinal(mapping, 0, javaType, 0, colon) == 0)
				{
					return mapping.Substring(colon + 1);
				}
			}
			return null;
		}

		public static Type GetJavaToManagedType(string javaClass)
		{
			int slash = javaClass.LastIndexOf('/');
			string package = slash < 0 ? "" : javaClass.Substring(0, slash);
			Converter<string, Type>[] lookups;
			lock (packages)
			{
				if (!packages.TryGetValue(package, out var list))
				{
					return null;
				}
				lookups = list.ToArray();
			}
			foreach (Converter<string, Type> lookup in lookups)
			{
				Type type = lookup(javaClass);
				if (type != null)
				{
					return type;
				}
			}
			return null;
		}
	}

	public static class EventHelper
	{
		// The first handler creates the implementor and registers it as the listener; later ones join it.
		public static void AddEventHandler<TInterface, TImplementor>(ref WeakReference implementor,
			Func<TImplementor> creator, Action<TInterface> setListener, Action<TImplementor> add)
			where TImplementor : Java.Lang.Object, TInterface
		{
			TImplementor impl = implementor == null ? null : implementor.Target as TImplementor;
			if (impl == null)
			{
				impl = creator();
				implementor = new WeakReference(impl, true);
				setListener(impl);
			}
			add(impl);
		}

		// The listener is unregistered once the last handler is gone.
		public static void RemoveEventHandler<TInterface, TImplementor>(ref WeakReference implementor,
			Func<TImplementor, bool> empty, Action<TInterface> unsetListener, Action<TImplementor> remove)
			where TImplementor : Java.Lang.Object, TInterface
		{
			TImplementor impl = implementor == null ? null : implementor.Target as TImplementor;
			if (impl == null)
			{
				return;
			}
			remove(impl);
			if (empty(impl))
			{
				unsetListener(impl);
				impl.Dispose();
				implementor = null;
			}
		}
	}
}
