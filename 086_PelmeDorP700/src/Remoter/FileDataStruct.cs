using System.Runtime.InteropServices;

namespace PelmeDor.P700.Remoter
{
    /// <summary>
    /// One chunk of a file read from a P700 device, in the fixed binary layout of the wire (packed,
    /// texts null-terminated, the layout the device manager's P700 plug-in uses); read back with
    /// RemoteTaskConstClass.TryGetObject. Only the first BufSize bytes of Buffer are payload.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public class FileDataStruct
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string MethodName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string RequestId;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Cmd;

        public int FileSeek;

        public int FileSize;

        public int BufSize;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Md5;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string CurTime;

        public int Code;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
        public byte[] Buffer;
    }
}
