namespace System.Threading {
    /// <summary>
    /// An event wait handle that resets automatically.
    /// </summary>
    public sealed class AutoResetEvent : EventWaitHandle
    {

        /// <summary>
        /// The constructors calls the common initialization function.
        /// </summary>
        /// <param name="start">If true the Event is initialized to the Signaled state.</param>
        public AutoResetEvent(bool start)
            : base(start, EventResetMode.AutoReset)
        {
        }
    }    
}
