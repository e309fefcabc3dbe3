/*
 * Delegate signature that tests one argument and returns true or false.
 */
using System.Runtime.CompilerServices;

namespace System
{
	public delegate bool Predicate<T>(T arg);
}
