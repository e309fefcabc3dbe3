/*
 * A serializable SystemException subclass whose three constructors only forward an optional
 * message and inner exception to the base.
 */
namespace System {
	using System;
	using System.Runtime.Remoting;
	using System.Security.Permissions;

	[Serializable]
	public class ArithmeticException : SystemException {
		public ArithmeticException() {
		}
	
		public ArithmeticException(String message) 
			: base(message) {
		}
	
		public ArithmeticException(String message, Exception innerException)
			: base(message, innerException) {
		}
	}
}
