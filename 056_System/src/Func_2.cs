/*
 * Delegate signature for a call taking one argument and returning a result.
 */
using System.Runtime.CompilerServices;

namespace System
{
	public delegate TResult Func<T1, TResult>(T1 arg1);
}
