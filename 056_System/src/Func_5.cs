/*
 * Delegate signature for a call taking four arguments and returning a result.
 */
using System.Runtime.CompilerServices;

namespace System
{
	public delegate TResult Func<T1, T2, T3, T4, TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);
}
