/*
 * Delegate signature for a parameterless call that returns one result.
 */
using System.Runtime.CompilerServices;

namespace System
{
	public delegate TResult Func<TResult>();
}
