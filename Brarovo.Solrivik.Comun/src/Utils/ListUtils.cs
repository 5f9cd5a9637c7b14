/*
 * Creates an empty List<T> for a Type given at runtime, returned as a non-generic IList.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class ListUtils
    {
        public static IList CreateList(Type type)
        {
            return (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
        }
    }
}
