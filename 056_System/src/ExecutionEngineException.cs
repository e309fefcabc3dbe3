namespace System {
  
    using System;
    /// <internalonly/>
    /// <summary>
    /// The exception that is thrown when there is
    /// an internal error in the execution engine of the CLR.  This 
    /// should not be thrown by user code.
    /// </summary>
    [Serializable()] public class ExecutionEngineException : SystemException {
        /// Constructs a new instance of the ExecutionEngineException class.
        public ExecutionEngineException() {
        }

        /// Constructs a new instance of the ExecutionEngineException class.
        public ExecutionEngineException(String message) : base(message) {
        }

        /// Constructs a new instance of the ExecutionEngineException class.
        public ExecutionEngineException(String message, Exception innerException) : base(message, innerException) {
        }
    }
}
