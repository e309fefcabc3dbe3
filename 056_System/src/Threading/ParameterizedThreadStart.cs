/*
 * Thread entry signature that receives one untyped argument.
 */
namespace System.Threading
{
	public delegate void ParameterizedThreadStart(object obj);
}
