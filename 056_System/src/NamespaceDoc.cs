using System;

namespace System {
	/// <summary>
	/// The System namespace contains fundamental classes that define commonly-used value and
	/// reference data types, events and event handlers, interfaces, attributes, and processing
	/// exceptions.
	/// Other classes provide services supporting data type conversion, method parameter
	/// manipulation, mathematics, remote and local program invocation, application environment
	/// management, and supervision of managed and unmanaged applications.
	/// </summary>
	[CLSCompliant(true)]
	class NamespaceDoc
	{
	}
}
