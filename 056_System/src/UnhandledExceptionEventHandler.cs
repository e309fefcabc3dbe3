/*
 * Signature for callbacks that receive the sender and unhandled exception details.
 */
using System.Security.Permissions;

namespace System
{
	public delegate void UnhandledExceptionEventHandler(object sender, UnhandledExceptionEventArgs e);
}
