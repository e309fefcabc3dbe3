/*
 * Wraps MonitorInternal.Enter and Leave and turns a false result into an exception. A null object
 * raises ArgumentNullException and any other failure raises ExecutionEngineException. The
 * lockTaken overload marks success only after Enter returns normally.
 */
using System;
using Microsoft.Singularity.V1.Threads;

namespace System.Threading
{
    /// <summary>Class allows mutual-exclusive access to functions.</summary>
    public static class Monitor
    {
        public static void Enter(object o)
        {
            if (!MonitorInternal.Enter(o)) {
                ErrorHandler(o);
            }
        }

        public static void Enter(object obj, ref bool lockTaken)
        {
            Enter(obj);
            // If Enter throws, this line is skipped and lockTaken keeps whatever value the caller
            // passed in.
            lockTaken = true;
        }

        public static void Exit(object o)
        {
            if (!MonitorInternal.Leave(o)) {
                ErrorHandler(o);
            }
        }

        /// <summary>
        /// Never returns normally; each path throws.
        /// </summary>
        private static void ErrorHandler(object o)
        {
            if (o == null) {
                throw new ArgumentNullException();
            }
            else {
                throw new ExecutionEngineException();
            }
        }

    }
}
