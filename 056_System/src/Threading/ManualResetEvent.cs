/*
 * An EventWaitHandle that stays signalled after a wait until Reset is called.
 */
namespace System.Threading {
    using System.Threading;

    public sealed class ManualResetEvent : EventWaitHandle 
    {
        public ManualResetEvent(bool initialState) : base(initialState, EventResetMode.ManualReset)
        {
        }
    }
}
