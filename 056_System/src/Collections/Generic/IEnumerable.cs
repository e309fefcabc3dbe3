/*
 * Typed sequence contract whose enumerator hides and replaces the untyped GetEnumerator.
 */
using System.Collections;

namespace System.Collections.Generic
{
	public interface IEnumerable<T> : IEnumerable
	{
		new IEnumerator<T> GetEnumerator();
	}
}
