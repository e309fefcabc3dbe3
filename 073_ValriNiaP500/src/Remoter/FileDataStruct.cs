using System.Runtime.InteropServices;

namespace ValriNia.P500.Remoter
{
    /// <summary>
    /// One chunk of a file transfer on the wire (both ways): request method and id, file size, the chunk's
    /// offset, its length and a fixed 1024-byte buffer of which the first BufSize bytes are data.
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

    /// <summary>
    /// A chunk this tool sends: the same layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public class SendFileDataStruct : ReceiveFileDataStruct
    {
    }
}
