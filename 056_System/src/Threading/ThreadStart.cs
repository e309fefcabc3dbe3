/*
 * Thread entry signature that takes no arguments and returns nothing.
 */
namespace System.Threading
{
	public delegate void ThreadStart();
}
