/*
 * Work item callback signature that receives one untyped state object.
 */
using System.Threading;

namespace System.Threading
{
	public delegate void WaitCallback(object state);
}
