/*
 * GetValue returns null and SetValue stores nothing.
 */
using System;

namespace System.Reflection
{
	internal class FieldInfo
	{
		internal Object GetValue(Object instance)
		{
			return null;
		}

		internal void SetValue(Object instance, Object value)
		{
		}
	}
}
