/*
 * Attribute applicable once per parameter, marking it as a params array.
 */
using System;

namespace System
{
	[CLSCompliant (false), AttributeUsage(AttributeTargets.Parameter, Inherited=true, AllowMultiple=false)]
	public sealed class ParamArrayAttribute : Attribute
	{
	}
}
