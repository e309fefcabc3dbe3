/*
 * Declares a COM interface derived from IUnknown and identified by its GUID, with a single compile
 * callback.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SYRITIALib 
{
	[ComImport]
	[Guid("03000000-0108-2706-1094-0080C7AC3298")]
	[TypeIdentifier]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ISyritiaCompileExtension
	{
		/// <summary>
		/// Errors is passed by reference in and out, so the callee can read the flag and change it.
		/// </summary>
		[
		  MethodImpl(MethodImplOptions.InternalCall)
		]
		void OnCompile([MarshalAs(UnmanagedType.IDispatch), In] object Object, [In] SyritiaCompileType CompileType, [In, Out] ref bool Errors);

	}
}
