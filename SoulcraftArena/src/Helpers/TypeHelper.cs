/*
 * Finds every concrete type in the assembly holding this code that is assignable to a given base
 * type, including the base type itself when it is not abstract. Interfaces count as abstract and
 * are left out.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SoulcraftArena.Helpers
{
    public class TypeHelper
    {
        public static List<Type> GetAllTypesOfBaseType(Type baseType)
        {
            var assemblyTypes = Assembly.GetExecutingAssembly().GetTypes();

            var typeList = new List<Type>();

            foreach (var type in assemblyTypes)
            {
                if (baseType.IsAssignableFrom(type) && !type.IsAbstract)
                {
                    typeList.Add(type);
                }
            }

            return typeList;
        }
    }
}
