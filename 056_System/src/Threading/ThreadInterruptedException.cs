namespace System.Threading {
  
    using System;

    /// <summary>
    /// The exception that is thrown when a thread is interrupted while it is waiting.
    /// </summary>
    public class ThreadInterruptedException : SystemException
    {
        /// <summary>
        /// Constructors are internal, so only this assembly creates it. EventWaitHandle.WaitOne
        /// throws it after an interrupted wait.
        /// </summary>
        internal ThreadInterruptedException() {
        }

        internal ThreadInterruptedException(String message)
            : base(message) {
        }

        internal ThreadInterruptedException(String message, Exception innerException)
            : base(message, innerException) {
        }
    }
}
