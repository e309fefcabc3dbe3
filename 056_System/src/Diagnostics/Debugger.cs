using System.Diagnostics;

namespace System.Diagnostics
{
    // Summary:
    //     Provides access to the program debugger; determines if a debugger is attached
    //     to the process.
    public sealed class Debugger
    {
        // Summary:
        //     Launches and attaches a debugger to the process.
        //
        // Returns:
        //     Always false; no debugger is launched.
        public static bool Launch()
        {
            // Callers always get false here, so they must not expect a debugger to start.
            return false;
        }

        // Summary:
        //     Checks whether a debugger is attached to the process and breaks execution
        //     if a debugger is attached.
        public static void Break()
        {
        }
    }
}
