/*
 * Minimal wait-handle base with an empty constructor. EventWaitHandle2xx derives from it, and
 * WaitOne returns immediately without blocking.
 */
using Microsoft.SingSharp.Runtime;
using Microsoft.Singularity.V1.Services;

namespace System.Threading
{
    internal class WaitHandle2xx
    {
        public WaitHandle2xx ()
        {
        }

        /// <summary>
        /// Does not wait.
        /// </summary>
        /// <returns>Always false.</returns>
        public bool WaitOne()
        {
            return false;
        }
    }
}
