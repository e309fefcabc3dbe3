namespace System {
    using System;

    /// <summary>
    /// The exception that is thrown when there is an attempt to divide
    /// an integral value by zero.
    /// </summary>
    [Serializable()] public class DivideByZeroException : ArithmeticException {
        /// Constructs a new instance of the DivideByZeroException class.
        public DivideByZeroException() {
        }

        /// Constructs a new instance of the DivideByZeroException class.
        public DivideByZeroException(String message) : base(message) {
        }

        /// Constructs a new instance of the DivideByZeroException class.
        public DivideByZeroException(String message, Exception innerException) : base(message, innerException) {
        }
    }
}
