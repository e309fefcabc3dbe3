/*
 * Returns the string hash code of a fixed name as this module's code.
 */
using System;

namespace PelmeDor.Common.TRSM
{
    public static class ResourceModule
    {
        public static Int32 GetCode()
        {
            return "PelmeDor.Common.Resource".GetHashCode();
        }
    }
}
