/*
 * Wraps one raw pointer as an opaque handle to a field.
 */
namespace System
{
	public struct RuntimeFieldHandle
	{
		internal unsafe void* m_ptr;
	}
}
