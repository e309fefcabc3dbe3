using System.Threading;
using Microsoft.SingSharp.Runtime;
using Microsoft.Singularity.V1.Services;

namespace System.Threading
{
    internal class EventWaitHandle2xx : WaitHandle2xx
    {
        /// <summary>
        /// Both arguments are ignored and no state is kept.
        /// </summary>
        public EventWaitHandle2xx(bool initialState, EventResetMode mode)
        {
        
        }

        /// <summary>
        /// Set the WaitHandle to the state Signaled.
        /// </summary>
        /// <returns>False on failure.</returns>
        public bool Set()
        {
            // Set and Reset do nothing and always report failure.
            return false;
        }

        public bool Reset()
        {
            return false;
        }

        public override void Finalize ()
        {
        }
    }
}
