/*
 * Signature for event callbacks that receive the sender and event arguments.
 */
namespace System
{
	public delegate void EventHandler(object sender, EventArgs e);
}
