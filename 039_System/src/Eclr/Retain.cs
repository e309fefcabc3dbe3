/*
 * Retain allocation hooks whose bodies ignore the type handle: RGetObject returns a new 128-char
 * array, RGetArray a new 1024-char array whatever element count is given, and RGetValue and Alloc
 * return null.
 */
using System;
using Eclr;
using System.Iec61131Lib;

namespace Eclr
{
    namespace Pcos
    {
        [Native()]
        public static class Retain
        {
            public static object RGetObject(UIntPtr dataType)
            {
                return new char[128];
            }
            public static object RGetArray(UIntPtr dataType, IntPtr numOfElements)
            {
                return new char[1024];
            }
            public unsafe static void* RGetValue(UIntPtr dataType)
            {
                return null;
            }
            public unsafe static void* Alloc(Int32 size, Int32 align)
            {
                return null;
            }
        }
    }
}
