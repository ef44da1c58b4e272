using Delta.Utilities.Helpers;
using System;
using System.Reflection;

namespace Delta.Utilities.Helpers
{
    /// <summary>Type conversion helper.</summary>
    public static class TypeHelper
    {
        /// <summary>Get a type by a full name OR only class name.</summary>
        public static Type GetTypeByName(string typeName)
        {
            // Fix type name if it does not specify a full type name.
            string assemblyInfix = "";
            string[] typeParts = typeName.Split('.');
            if ((typeParts.Length>0)&&(!typeName.Contains(",")))
            {
                // Without a comma, the first dot segment is used as the assembly name, e.g.
                // "Delta.Utilities.Foo" becomes "Delta.Utilities.Foo,Delta".
                assemblyInfix = "," + typeParts[0];
            }
            
            // Bug fix newest .Net builds and Unity precompiled scripts: The Merged/Authentication/... splitting is redundant.
            typeName = CorrectTypeName(typeName + assemblyInfix);

            // Find type.
            Type searchedType = Type.GetType(typeName);
            // Type.GetType returns null instead of throwing when the type is missing, so callers
            // must handle null.
            if (searchedType == null)
            {
                Log.Warning("Could not find type: " + typeName);
            }
            return searchedType;
        }

        /// <summary>Bug fix newest .Net builds and Unity precompiled scripts: The Merged/Authentication/... splitting is redundant.</summary>
        public static string CorrectTypeName(string typeName)
        {
			// Only names with the comma directly before the assembly are rewritten; a form with a
			// space after the comma stays unchanged.
			return typeName.Replace(",Delta.Utilities.Achievements",",Delta.Utilities.Merged")
				.Replace(",Delta.Utilities.Datatypes",",Delta.Utilities.Merged")
				.Replace(",Delta.Utilities.Friends",",Delta.Utilities.Merged")
				.Replace(",Delta.Utilities.Authentication",",Delta.Utilities.Merged")
				.Replace(",Delta.Utilities.Tracker",",Delta.Utilities.Merged")
				.Replace(",Delta.Utilities.Xml",",Delta.Utilities.Merged");
        }

        /// <summary>Get full type name from type.</summary>
        public static string GetTypeName(Type type)
        {
            // Produces "FullName,AssemblyName" with no space, the form CorrectTypeName matches.
            return type.FullName + "," + type.Assembly.GetName().Name;
        }
    }
}
