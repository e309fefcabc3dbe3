/*
 * Two hosting modes for a well-known object, numbered from 1, not 0.
 */
namespace System.Runtime.Remoting
{
	internal enum WellKnownObjectMode
	{
		Singleton = 1,
		SingleCall
	}
}
