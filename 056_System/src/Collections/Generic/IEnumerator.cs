/*
 * Typed cursor over a sequence that adds a typed Current and disposal.
 */
using System.Collections;

namespace System.Collections.Generic
{
	public interface IEnumerator<T> : IDisposable, IEnumerator
	{
		T Current { get; }
	}
}
