/*
 * Adds no behaviour to Delegate; its constructor passes target and handle straight through.
 */
using System;

namespace System
{
	public abstract class MulticastDelegate : Delegate
	{
		[CLSCompliant(false)]
		protected unsafe MulticastDelegate(object target, void* methodHndl) : base(target, methodHndl) { }
	}
}
