using System.Runtime.InteropServices;

namespace PelmeDor.P500.Remoter
{
    /// <summary>
    /// One frame of a file the device sends (LOCRemoterAbs, CI510SlaveDeviceRemoterImpl read it with
    /// RemoteTaskConstClass.TryGetObject): the request it answers, the file's size, this frame's
    /// offset and its payload, BufSize bytes of Buffer; packed, as the devices send it (the device manager's P500
    /// plug-in lays it out alike).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public class ReceiveFileDataStruct
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string RequestMethod;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string RequestId;

        public int FileSize;

        public int FileSeek;

        public int BufSize;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public byte[] Buffer;
    }
}
