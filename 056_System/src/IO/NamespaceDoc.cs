using System;

namespace System.IO {
	/// <summary>
	/// Manages the input and output (I/O) processes by providing a generic view 
	/// of a sequence of bytes.
	/// </summary>
	[CLSCompliant(true)]
	class NamespaceDoc
	{
	}
}
