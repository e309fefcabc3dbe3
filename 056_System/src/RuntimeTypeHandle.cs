/*
 * Wraps one raw pointer as an opaque handle to a type.
 */
namespace System
{
	public struct RuntimeTypeHandle
	{
		internal unsafe void* m_ptr;
	}
}
