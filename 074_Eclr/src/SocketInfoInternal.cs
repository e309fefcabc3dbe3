/*
 * Native-tagged structs: one pairs a socket handle with an error code, the other a UInt32 address
 * with an Int32 port.
 */
namespace Eclr
{
    using System;

    [Native]
    public struct SocketInfoInternal
    {
        public unsafe void* SocketHandle;
        public Int32 ErrorCode;
    }

    [Native]
    public struct EndPointInternal
    {
        public UInt32 IPAddress;
        public Int32 Port;
    }
}
