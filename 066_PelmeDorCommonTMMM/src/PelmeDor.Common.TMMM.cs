/*
 * Supplies a module code: the string hash of a fixed name.
 */
using System;

namespace PelmeDor.Common.TMMM
{
    public static class MemoryAModule
    {
        public static int GetCode()
        {
            return "PelmeDor.Common.Memory.Pointer".GetHashCode();
        }
    }
}
