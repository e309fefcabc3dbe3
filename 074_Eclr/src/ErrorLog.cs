namespace Eclr
{
    using System;

	/// <summary>
	/// Error log holding up to 100 error messages.
	/// </summary>
    [Obsolete("We planned a redesign of this class")]
    public static class ErrorLog
    {
        /// <summary>
        /// Stub; the runtime implements the log, so these calls record nothing in this build.
        /// </summary>
        unsafe public static void SetError(UInt16 errorQualifier,
                                           UInt16 errorIdentifier,
                                           UInt16 uModuleHandle,
                                           UInt16 errorType,
                                           void* errorInfo,
                                           UInt16 infoSize)
        {
        }

        /// <summary>
        /// Overload without error details; also a stub.
        /// </summary>
        public static void SetError(UInt16 errorQualifier,
                                    UInt16 errorIdentifier,
                                    UInt16 uModuleHandle)
        {
        }

        ///<summary>
        /// to free the dynamic memory structure MemorySegment construct containing
        /// debug information of structure ErrorMessage
        /// by calling the method Free()
        /// use method ClearErrorLog() to clear dynamic memory of all
        /// static ErrorMessage structures
        /// </summary>
        public static void ClearErrorLog()
        {
        }

		/// <summary>
		/// Retrieves the maximum size of the error log (MAX_ERRORLOG_SIZE)
		/// <returns> The maximum size of the error log.</returns>
		/// </summary>
		public static Int32 GetMaximumErrorListSize()
		{
			// Fixed capacity that callers can use to size their loops over GetError.
			return 100;
		}

		/// <summary>
		/// Retrieves the current number of error messages
		/// <returns> The number of current error messages.</returns>
		/// </summary>

		public static Int32 GetCurrentNumberOfErrors()
		{
			// The stub always reports an empty log.
			return 0;
		}

		/// <summary>
		/// Retrives the data stored in ErrorMessage structure specified by the errornumber
		/// <returns>On success TRUE, else FALSE.</returns>
		/// </summary>
		/// <param name="nErrorNumber">Error Number</param>
        /// <param name="zErrMsg">Structure</param>
		public static Int32 GetError(Int32 nErrorNumber, ref ErrorMessage zErrMsg)
		{
			// Returns 0 (failure) and leaves zErrMsg unchanged.
			return 0;
		}
    }
}
