/*
 * A serializable SystemException subclass whose three constructors only forward an optional
 * message and inner exception to the base class.
 */
namespace System {
 using System.Security.Permissions;
 using System.Runtime.Versioning;
    [Serializable()]
	public class ArrayTypeMismatchException : SystemException {
		public ArrayTypeMismatchException() {
		}
	
		public ArrayTypeMismatchException(String message) 
			: base(message) {
		}
	
		public ArrayTypeMismatchException(String message, Exception innerException) 
			: base(message, innerException) {
		}
	}
}
