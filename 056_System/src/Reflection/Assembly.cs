/*
 * Both members return null, so GetType gives no type whatever typeName and throwOnError are.
 */
using System;
using System.Reflection;

namespace System.Reflection
{
    internal class Assembly
    {
        internal static Assembly GetExecutingAssembly()
        {
            return null;
        }

        internal Type GetType(String typeName, bool throwOnError)
        {
            return null;
        }
    }
}
