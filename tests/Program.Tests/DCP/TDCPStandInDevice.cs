// Stand-in P600 device for the TDCP tests and tries: it makes its own network namespace and veth pair
// (one end stays here for the program, the other goes into the namespace), and answers on that end,
// through a raw AF_PACKET socket, the TDCP frames (EtherType 0x5448) that the program sends: scan,
// set IP address and blink. It parses and builds the frames byte by byte, on its own.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Xunit;

namespace Program.Tests.DCP
{
    /// <summary>A fact that needs `ip` (iproute2) and root; skipped only where `ip` is missing.</summary>
    public sealed class NetnsFactAttribute : FactAttribute
    {
        public NetnsFactAttribute()
        {
            if (TDCPStandInDevice.IpTool == null) { Skip = "ip (iproute2) is missing"; }
        }
    }

    public sealed class TDCPStandInDevice : IDisposable
    {
        public static readonly string IpTool = new[] { "/usr/sbin/ip", "/sbin/ip", "/usr/bin/ip", "/bin/ip" }.FirstOrDefault(File.Exists);

        static readonly byte[] ScanMulticast = { 0x01, 0x0E, 0xFC, 0x00, 0x00, 0x00 };

        public readonly string Namespace, CardName, DeviceEnd;
        public readonly byte[] Mac = { 0x02, 0x54, 0x48, 0x00, 0x00, 0x01 };
        public string MacText { get { return BitConverter.ToString(Mac).Replace("-", ""); } }

        public string NetworkName = "p600-line-1", DeviceType = "PU620", DeviceName = "press-left", SerialNumber = "PU620-0042";
        public string SoftwareVersion = "V1.2.3", HardwareVersion = "HW-B";
        public IPAddress IP = IPAddress.Parse("198.51.100.2"), Mask = IPAddress.Parse("255.255.255.252"), Gateway = IPAddress.Parse("198.51.100.1");
        public int Position = 3;
        /// <summary>Each blink asked for: on, off (ms) and span (ms).</summary>
        public readonly List<int[]> Blinks = new List<int[]>();
        /// <summary>When set, each answer is preceded by a frame of another EtherType to the program's card.</summary>
        public bool SendOtherEtherType;

        int socket = -1;
        volatile bool running = true;
        readonly Thread thread;
        readonly ManualResetEventSlim ready = new ManualResetEventSlim();
        Exception failure;

        /// <summary>Makes namespace and veth pair; `CardName` is the program's end (root namespace).</summary>
        public TDCPStandInDevice()
        {
            var id = (Process.GetCurrentProcess().Id % 100000).ToString() + (char)('a' + Interlocked.Increment(ref count) % 26);
            Namespace = "tdcp" + id; CardName = "tdcpA" + id; DeviceEnd = "tdcpB" + id;
            Ip("netns add " + Namespace);
            Ip("link add " + CardName + " type veth peer name " + DeviceEnd + " address " + BitConverter.ToString(Mac).Replace("-", ":"));
            // No IPv6 link-local address on either end, so the link carries only what the test sends.
            Ip("link set " + CardName + " addrgenmode none");
            Ip("link set " + DeviceEnd + " addrgenmode none");
            Ip("link set " + DeviceEnd + " netns " + Namespace);
            Ip("netns exec " + Namespace + " ip link set " + DeviceEnd + " up");
            // The card list takes only cards with an IPv4 address and a gateway: a route on this veth gives one.
            Ip("addr add " + Gateway + "/30 dev " + CardName);
            Ip("link set " + CardName + " up");
            Ip("route add 203.0.113.0/24 via " + IP + " dev " + CardName);
            thread = new Thread(Run) { IsBackground = true };
            thread.Start();
            ready.Wait(5000);
            if (failure != null) { Dispose(); throw failure; }
        }
        static int count;

        static void Ip(string args)
        {
            var p = Process.Start(new ProcessStartInfo(IpTool, args) { UseShellExecute = false, RedirectStandardError = true });
            var err = p.StandardError.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0) { throw new InvalidOperationException("ip " + args + ": " + err); }
        }

        void Run()
        {
            try
            {
                // Only this thread enters the namespace; the socket stays bound to it.
                int nsFd = open("/var/run/netns/" + Namespace, 0);
                if (nsFd < 0 || setns(nsFd, 0x40000000) != 0) { throw new InvalidOperationException("setns " + Marshal.GetLastWin32Error()); }
                close(nsFd);
                socket = Socket(17, 3, 0x4854); // AF_PACKET, SOCK_RAW, htons(0x5448)
                if (socket < 0) { throw new InvalidOperationException("socket " + Marshal.GetLastWin32Error()); }
                var addr = new byte[20];
                addr[0] = 17; addr[2] = 0x54; addr[3] = 0x48;
                BitConverter.GetBytes((int)if_nametoindex(DeviceEnd)).CopyTo(addr, 4);
                if (bind(socket, addr, addr.Length) != 0) { throw new InvalidOperationException("bind " + Marshal.GetLastWin32Error()); }
                var timeout = new[] { IntPtr.Zero, (IntPtr)200000 };
                setsockopt(socket, 1, 20, timeout, 2 * IntPtr.Size); // SOL_SOCKET, SO_RCVTIMEO
            }
            catch (Exception ex) { failure = ex; }
            ready.Set();
            if (failure != null) { return; }
            var buffer = new byte[2048];
            while (running)
            {
                long n = (long)recv(socket, buffer, (IntPtr)buffer.Length, 0);
                if (n > 0) { Answer(buffer.Take((int)n).ToArray()); }
            }
        }

        void Answer(byte[] f)
        {
            if (f.Length < 28 || (f[12] << 8 | f[13]) != 0x5448) { return; }
            var dst = f.Take(6).ToArray();
            var src = f.Skip(6).Take(6).ToArray();
            if (src.SequenceEqual(Mac)) { return; }
            bool toMe = dst.SequenceEqual(Mac), toAll = dst.SequenceEqual(ScanMulticast);
            int frameType = f[16], mark = f[17], option = f[24], child = f[25], length = f[26] << 8 | f[27];
            var xid = f.Skip(20).Take(4).ToArray();
            if (toAll && frameType == 0xFF && mark == 0x01 && option == 0xFF && child == 0xFF)
            {
                var scan = new List<byte>();
                scan.AddRange(Block(0x01, 0x01, Encoding.UTF8.GetBytes(NetworkName)));
                scan.AddRange(Block(0x01, 0x02, Mac));
                scan.AddRange(Block(0x01, 0x03, IP.GetAddressBytes().Concat(Mask.GetAddressBytes()).Concat(Gateway.GetAddressBytes()).ToArray()));
                scan.AddRange(Block(0x02, 0x01, Encoding.UTF8.GetBytes(DeviceType + "\n")));
                scan.AddRange(Block(0x02, 0x02, Encoding.UTF8.GetBytes(DeviceName)));
                scan.AddRange(Block(0x02, 0x03, Encoding.UTF8.GetBytes(SerialNumber)));
                scan.AddRange(Block(0x02, 0x04, new byte[] { 0, 0, 0, 0 }));
                scan.AddRange(Block(0x02, 0x06, new byte[] { 0, 0, 0, (byte)Position }));
                scan.AddRange(Block(0x02, 0x07, Encoding.UTF8.GetBytes(SoftwareVersion + "\n")));
                scan.AddRange(Block(0x02, 0x08, Encoding.UTF8.GetBytes(HardwareVersion + "\n")));
                Reply(src, 0x02, xid, Block(0xFF, 0xFF, scan.ToArray()));
            }
            else if (toMe && frameType == 0x01 && mark == 0x04 && option == 0x01 && child == 0x03 && length == 12)
            {
                var ip = new IPAddress(f.Skip(28).Take(4).ToArray());
                var mask = new IPAddress(f.Skip(32).Take(4).ToArray());
                // A device takes no network or broadcast address and no mask with gaps; the answer byte 0x00 means done.
                uint m = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(mask.GetAddressBytes(), 0));
                uint host = (uint)IPAddress.NetworkToHostOrder(BitConverter.ToInt32(ip.GetAddressBytes(), 0)) & ~m;
                bool ok = m != 0 && (~m & (~m + 1)) == 0 && host != 0 && host != ~m;
                if (ok) { IP = ip; Mask = mask; Gateway = new IPAddress(f.Skip(36).Take(4).ToArray()); }
                Reply(src, 0x08, xid, Block(0x01, 0x03, new[] { ok ? (byte)0x00 : (byte)0x01 }));
            }
            else if (toMe && frameType == 0x01 && mark == 0x04 && option == 0x03 && child == 0x01 && length == 8)
            {
                lock (Blinks) { Blinks.Add(new[] { f[28] << 8 | f[29], f[30] << 8 | f[31], f[32] << 24 | f[33] << 16 | f[34] << 8 | f[35] }); }
                Reply(src, 0x08, xid, Block(0x03, 0x01, new byte[] { 0x00 }));
            }
        }

        static byte[] Block(byte option, byte child, byte[] data)
        {
            return new[] { option, child, (byte)(data.Length >> 8), (byte)data.Length }.Concat(data).ToArray();
        }

        void Reply(byte[] to, byte mark, byte[] xid, byte[] block)
        {
            if (SendOtherEtherType)
            {
                var other = to.Concat(Mac).Concat(new byte[] { 0x88, 0xB5 }).Concat(new byte[46]).ToArray();
                send(socket, other, (IntPtr)other.Length, 0);
            }
            var frame = to.Concat(Mac).Concat(new byte[] { 0x54, 0x48, 0x00, 0x01, 0x01, mark, (byte)(block.Length >> 8), (byte)block.Length })
                .Concat(xid).Concat(block).Concat(new byte[4]).ToList();
            // Padded to Ethernet's 60-byte minimum, as a device's card sends it.
            frame.AddRange(new byte[Math.Max(0, 60 - frame.Count)]);
            send(socket, frame.ToArray(), (IntPtr)frame.Count, 0);
        }

        public void Dispose()
        {
            running = false;
            if (thread != null) { thread.Join(2000); }
            if (socket >= 0) { close(socket); socket = -1; }
            try { Ip("link del " + CardName); } catch (InvalidOperationException) { }
            try { Ip("netns del " + Namespace); } catch (InvalidOperationException) { }
        }

        [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] static extern int setns(int fd, int nstype);
        [DllImport("libc", SetLastError = true, EntryPoint = "socket")] static extern int Socket(int domain, int type, int protocol);
        [DllImport("libc", SetLastError = true)] static extern int bind(int fd, byte[] addr, int length);
        [DllImport("libc", SetLastError = true)] static extern int setsockopt(int fd, int level, int name, IntPtr[] value, int length);
        [DllImport("libc", SetLastError = true)] static extern uint if_nametoindex(string name);
        [DllImport("libc", SetLastError = true)] static extern IntPtr recv(int fd, byte[] buffer, IntPtr length, int flags);
        [DllImport("libc", SetLastError = true)] static extern IntPtr send(int fd, byte[] buffer, IntPtr length, int flags);
        [DllImport("libc", SetLastError = true)] static extern int close(int fd);
    }
}
