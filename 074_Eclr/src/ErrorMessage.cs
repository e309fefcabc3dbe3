/*
 * Plain struct holding an error number, a timestamp, an info type, a module and an untyped info
 * pointer.
 */
namespace Eclr
{
    using System;

    [Obsolete("We planned a redesign of this class")]
    public struct ErrorMessage
    {
        public UInt32 uErrorNumber;
        public UInt32 uErrorTimeStamp;
        public UInt16 wErrorInfoType;
        public UInt16 wErrorModul;
        public unsafe void* pInfo;
    }
}
