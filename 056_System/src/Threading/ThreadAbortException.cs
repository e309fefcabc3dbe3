//============================================================================
//  Purpose:  Exception class for aborting a thread.  Cannot be subclassed.
//============================================================================
namespace System.Threading {
  
    using System.Threading;
    using System.Security.Permissions;
    using System;
    /// <include file='doc\ThreadAbortException.uex' path='docs/doc[@for="ThreadAbortException"]/*' />
    /// <summary>
    /// An exception class that is used to terminate a thread.  The runtime
    /// does not preserve the thread state between aborts.  It cannot be subclassed.
    /// </summary>
    [Serializable()]
    internal sealed class ThreadAbortException : SystemException
    {
        /// <include file='doc\ThreadAbortException.uex' path='docs/doc[@for="ThreadAbortException.ThreadAbortException"]/*' />
        public ThreadAbortException() {
        }

        /// <include file='doc\ThreadAbortException.uex' path='docs/doc[@for="ThreadAbortException.ThreadAbortException1"]/*' />
        public ThreadAbortException(String message)
            : base(message) {
        }

        /// <include file='doc\ThreadAbortException.uex' path='docs/doc[@for="ThreadAbortException.ThreadAbortException2"]/*' />
        public ThreadAbortException(String message, Exception innerException)
            : base(message, innerException) {
        }
    }
}
