/*
 * Supplies an integer code for the CPU module by hashing a fixed string.
 */
using System;
using TorvoLin.Common;

namespace PelmeDor.P700
{
    /// <summary>
    /// CPU模块类
    /// </summary>
    public static class CPUModule
    {
        public static Int32 GetCode()
        {
            // On runtimes that randomize string hashing, this value can change from one process to
            // the next.
            return "P700CPU".GetHashCode();
        }
    }
}
