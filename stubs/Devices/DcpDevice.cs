// Part of the stand-in devices (see Program.cs): a P600 device. It answers, through a raw AF_PACKET socket on the card,
// the TDCP frames (EtherType 0x5448) sent to its own MAC address or to the multicast address: scan, time broadcast, set
// IP address and blink, parsing and building the frames byte by byte. On its address it runs an SNMP agent (UDP 161) over
// its state, and an SFTP endpoint (Debian's sshd, SFTP only, chrooted into the device's folder) that lets the program's
// users in without a password: a firmware file put into /sytavik/system_update is installed when its path is set over
// SNMP, and the device's log is in /sytavik/log.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;

namespace Devices
{
    public sealed class DcpDevice : Device
    {
        public static readonly string[] Types = { "PU620", "CI610", "PU730" };
        static readonly byte[] ScanMulticast = { 0x01, 0x0E, 0xFC, 0x00, 0x00, 0x00 };
        static int socket = -1;

        public readonly byte[] Mac;
        readonly string NetworkName;
        readonly int Position;
        readonly string Base;
        /// <summary>What was set over SNMP that the device keeps as it is (its name, its activation, ...).</summary>
        readonly Dictionary<string, Snmp.Value> kept = new Dictionary<string, Snmp.Value>();
        volatile UdpClient agent;
        Process sshd;

        public DcpDevice(string type, string name, IPAddress address, string card, string folder)
            : base(type, name, address, card, folder)
        {
            Mac = new byte[] { 0x02, 0x54, 0x48 }.Concat(address.GetAddressBytes().Skip(1)).ToArray();
            NetworkName = "p600-" + name;
            Base = "1.3.6.1.4.1.99619." + (type == "CI610" ? 3 : type == "PU730" ? 4 : 2);
            Position = address.GetAddressBytes()[3] % 16;
        }

        string MacText(string separator) { return string.Join(separator, Mac.Select(b => b.ToString("X2"))); }

        public override void Start()
        {
            FactoryState();
            foreach (string d in new[] { "sytavik/system_update", "sytavik/log", "sytavik/config" })
            {
                Directory.CreateDirectory(Path.Combine(Folder, d));
                Run("/bin/chown", "65534:65534 " + Path.Combine(Folder, d));
            }
            TakeAddress(Address);
            agent = BindAgent(Address);
            new Thread(ServeSnmp) { IsBackground = true }.Start();
            StartSftp();
            Log("started at " + Address + ", MAC " + MacText(":"));
        }

        void FactoryState()
        {
            kept.Clear();
            kept[Base + ".1.1"] = Snmp.Text(Name);
            kept[Base + ".6.6.1"] = Snmp.Text("Inactivate");
            kept[Base + ".6.6.5"] = Snmp.Text("");
            kept[Base + ".7.1"] = Snmp.Text("/sytavik/config/modbus_io.xml");
            kept[Base + ".7.2"] = Snmp.Text("run");
            second = new[] { IPAddress.Parse("192.168.1.10"), IPAddress.Parse("255.255.255.0"), IPAddress.Parse("192.168.1.1") };
        }

        /// <summary>The second port's address, mask and gateway (PU620); the first port is the one the device answers on.</summary>
        IPAddress[] second;

        /// <summary>A port's objects: its prefix, then the ends of its name, address, mask, gateway, MAC and all three addresses.</summary>
        string[] Port(int n)
        {
            return Type != "CI610" ? new[] { Base + ".2." + (n + 1), ".1", ".3", ".4", ".5", ".7", ".9" } : new[] { Base + ".2.1", ".1", ".2", ".3", ".4", ".6", ".8" };
        }

        string DeviceName { get { return Encoding.UTF8.GetString(kept[Base + ".1.1"].Content); } }

        protected override void Logged(string line)
        {
            try { File.AppendAllText(Path.Combine(Folder, "sytavik/log/device.log"), line + "\n"); }
            catch (IOException) { }
        }

        /// <summary>The agent's values now: what the device is, with what was set on it.</summary>
        SortedDictionary<string, Snmp.Value> Values()
        {
            var v = new SortedDictionary<string, Snmp.Value>(Snmp.OidOrder);
            uint epoch(DateTime t) => (uint)(t.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            v[Base + ".1.2"] = Snmp.Text(Type + "\n");
            v[Base + ".1.3"] = Snmp.Text(HardwareVersion + "\n");
            v[Base + ".1.4"] = Snmp.Text(SoftwareVersion + "\n");
            v[Base + ".1.5"] = Snmp.Text(SoftwareDate + "\n");
            v[Base + ".1.6"] = Snmp.Text(SerialNumber);
            v[Base + ".1.7"] = new Snmp.Value(Snmp.TimeTicks, Snmp.Unsigned((uint)(DateTime.Now - Started).TotalSeconds));
            v[Base + ".1.8"] = new Snmp.Value(Snmp.TimeTicks, Snmp.Unsigned(epoch(Clock)));
            v[Base + ".1.9"] = new Snmp.Value(Snmp.Integer, Snmp.Unsigned((uint)Position));
            if (Type != "CI610") { v[Base + ".1.10"] = Snmp.Text(Type + "-1A"); }
            for (int n = 1; n <= (Type != "CI610" ? 2 : 1); n++)
            {
                string[] o = Port(n);
                IPAddress[] a = n == 1 ? new[] { Address, Mask, Gateway } : second;
                v[o[0] + o[1]] = Snmp.Text("eth" + (n - 1));
                for (int i = 0; i < 3; i++) { v[o[0] + o[2 + i]] = new Snmp.Value(Snmp.IpAddress, a[i].GetAddressBytes()); }
                v[o[0] + o[5]] = Snmp.Text(string.Join(":", Mac.Take(5).Concat(new[] { (byte)(Mac[5] + n - 1) }).Select(b => b.ToString("X2"))));
                v[o[0] + o[6]] = new Snmp.Value(Snmp.OctetString, a.SelectMany(x => x.GetAddressBytes()).ToArray());
            }
            v[Base + ".6.2"] = Snmp.Text("/sytavik/log");
            v[Base + ".6.4"] = new Snmp.Value(Snmp.Integer, Snmp.Unsigned(0));
            v[Base + ".6.5"] = new Snmp.Value(Snmp.Integer, Snmp.Unsigned(0));
            bool active = Encoding.UTF8.GetString(kept[Base + ".6.6.1"].Content) == "Activate";
            v[Base + ".6.6.2"] = new Snmp.Value(Snmp.Integer, Snmp.Unsigned(active ? epoch(Clock) : 0u));
            v[Base + ".6.6.3"] = new Snmp.Value(Snmp.Integer, Snmp.Unsigned(active ? 0u : epoch(Started.AddDays(30))));
            v[Base + ".6.6.4"] = new Snmp.Value(Snmp.Integer, Snmp.Unsigned(active ? 0u : 30 * 86400u));
            if (Type == "CI610")
            {
                string[] serial = Serial();
                v[Base + ".3.1.2"] = Snmp.Text(serial[0]);
                v[Base + ".3.1.3"] = Number(serial[1]);
                v[Base + ".3.1.4"] = Snmp.Text(serial[2]);
                v[Base + ".3.1.5"] = Number(serial[3]);
            }
            foreach (var k in kept) { v[k.Key] = k.Value; }
            return v;
        }

        /// <summary>
        /// A CI610's serial settings (baud rate, data bits, parity, stop bits): those of the RTU section of its saved Modbus IO
        /// configuration, else its factory ones.
        /// </summary>
        string[] Serial()
        {
            string[] serial = { "9600", "8", "None", "1" }, names = { "baud", "data_bits", "parity_bits", "stop_bits" };
            var saved = new XmlDocument();
            try { saved.Load(Path.Combine(Folder, Encoding.UTF8.GetString(kept[Base + ".7.1"].Content).TrimStart('/'))); }
            catch (Exception) { return serial; }
            var rtu = saved.SelectSingleNode("//MODBUS/RTU") as XmlElement;
            for (int i = 0; rtu != null && i < 4; i++) { if (rtu.GetAttribute(names[i]).Length > 0) { serial[i] = rtu.GetAttribute(names[i]); } }
            return serial;
        }

        static Snmp.Value Number(string text)
        {
            uint n;
            return uint.TryParse(text, out n) ? new Snmp.Value(Snmp.Integer, Snmp.Unsigned(n)) : Snmp.Text(text);
        }

        /// <summary>A set: what it changes on the device; an SNMP error status when the device refuses it.</summary>
        int Set(string oid, Snmp.Value value)
        {
            string text = Encoding.UTF8.GetString(value.Content);
            if (oid == Base + ".1.8" && value.Tag == Snmp.TimeTicks)
            {
                SetClock((long)Snmp.ToUnsigned(value.Content) * 1000);
            }
            else if (oid == Base + ".6.4")
            {
                // A restart here only resets the uptime's start and logs it; the agent, the SFTP
                // server and the address keep running untouched.
                Started = DateTime.Now;
                Log("restarted");
            }
            else if (oid == Base + ".6.5")
            {
                FactoryState();
                Log("reset to its factory settings");
            }
            else if (oid == Base + ".6.3")
            {
                // Installing only reads a version out of the file and updates the version, date
                // and start time; nothing in the file is run or written anywhere.
                string file = Path.Combine(Folder, text.TrimStart('/'));
                if (!File.Exists(file)) { Log("no firmware file " + text); return 5; }
                string version = FirmwareVersion(File.ReadAllBytes(file), "software_version");
                if (version == null) { Log("refused " + text + ": no package information in it"); return 5; }
                SoftwareVersion = version;
                SoftwareDate = Clock.ToString("yyyy-MM-dd HH:mm:ss");
                Started = DateTime.Now;
                Log("firmware " + text + " installed, now running " + version);
            }
            else if (oid == Base + ".6.6.5")
            {
                if (text.Length == 0) { return 3; }
                kept[oid] = value;
                kept[Base + ".6.6.1"] = Snmp.Text("Activate");
                Log("activated with code " + text);
            }
            else if (oid.StartsWith(Base + ".2."))
            {
                int n = Type != "CI610" && oid.StartsWith(Port(2)[0] + ".") ? 2 : 1;
                string[] o = Port(n);
                IPAddress[] a = n == 1 ? new[] { Address, Mask, Gateway } : (IPAddress[])second.Clone();
                int which = Array.IndexOf(o, oid.Substring(o[0].Length));
                if (which == 6 && value.Content.Length == 12) { for (int i = 0; i < 3; i++) { a[i] = new IPAddress(value.Content.Skip(4 * i).Take(4).ToArray()); } }
                else if (which >= 2 && which <= 4 && value.Content.Length == 4) { a[which - 2] = new IPAddress(value.Content); }
                else { return 3; }
                if (!Usable(a[0], a[1])) { Log("refused address " + a[0] + " with mask " + a[1]); return 3; }
                if (n == 1) { MoveAfterAnswer(a[0], a[1], a[2]); }
                else { second = a; Log("second port set to " + a[0] + "/" + a[1] + " via " + a[2]); }
            }
            else if (oid == Base + ".1.1")
            {
                kept[oid] = value;
                Log("renamed " + text);
            }
            else if (Values().ContainsKey(oid) || oid.StartsWith(Base + ".3.") || oid.StartsWith(Base + ".7."))
            {
                kept[oid] = value;
                Log(oid.Substring(Base.Length + 1) + " set to " + text);
            }
            else { return 4; }
            return 0;
        }

        /// <summary>A device takes no network or broadcast address and no mask with gaps.</summary>
        static bool Usable(IPAddress ip, IPAddress mask)
        {
            uint m = ToUInt(mask), host = ToUInt(ip) & ~m;
            return m != 0 && (~m & (~m + 1)) == 0 && host != 0 && host != ~m;
        }

        IPAddress pendingMove;

        void MoveAfterAnswer(IPAddress ip, IPAddress mask, IPAddress gateway)
        {
            if (!ip.Equals(Address) || !mask.Equals(Mask) || !gateway.Equals(Gateway)) { Log("address set to " + ip + "/" + mask + " via " + gateway); }
            Mask = mask; Gateway = gateway;
            if (!ip.Equals(Address)) { pendingMove = ip; }
        }

        void Move()
        {
            IPAddress ip = pendingMove;
            pendingMove = null;
            if (ip == null) { return; }
            TakeAddress(ip);
            UdpClient old = agent;
            agent = BindAgent(ip);
            old.Close();
            StartSftp();
            Log("moved to " + ip);
        }

        static UdpClient BindAgent(IPAddress address)
        {
            var client = new UdpClient(new IPEndPoint(address, 161));
            return client;
        }

        void ServeSnmp()
        {
            while (true)
            {
                UdpClient current = agent;
                var from = new IPEndPoint(IPAddress.Any, 0);
                byte[] request;
                try { request = current.Receive(ref from); }
                catch (Exception) { if (current != agent) { continue; } return; }
                byte[] answer;
                lock (this) { answer = Snmp.Answer(request, Values, Set); }
                if (answer != null) { current.Send(answer, answer.Length, from); }
                lock (this) { Move(); }
            }
        }

        /// <summary>Starts (or restarts, on the device's new address) sshd for the device's folder.</summary>
        void StartSftp()
        {
            if (sshd != null && !sshd.HasExited) { sshd.Kill(); sshd.WaitForExit(); }
            string dir = Folder + ".sshd";
            Directory.CreateDirectory(dir);
            if (!File.Exists(dir + "/host")) { Run("/usr/bin/ssh-keygen", "-q -t ed25519 -N \"\" -f " + dir + "/host"); }
            // The program's users exist only in a passwd and shadow bound over the real ones for this sshd alone, with
            // empty passwords that sshd takes: the client's first, password-less attempt lets them in.
            string users = "", shadow = "";
            foreach (string user in new[] { "sytavik", "<sftp-user>" })
            {
                users += user + ":x:65534:65534::/:/usr/sbin/nologin\n";
                shadow += user + "::19000:0:99999:7:::\n";
            }
            File.WriteAllText(dir + "/passwd", File.ReadAllText("/etc/passwd") + users);
            File.WriteAllText(dir + "/shadow", File.ReadAllText("/etc/shadow") + shadow);
            File.WriteAllText(dir + "/sshd_config", string.Join("\n", "ListenAddress " + Address, "HostKey " + dir + "/host", "PidFile none",
                "UsePAM no", "PermitEmptyPasswords yes", "PasswordAuthentication yes", "PubkeyAuthentication no",
                "KbdInteractiveAuthentication no", "AllowTcpForwarding no", "ChrootDirectory " + Path.GetFullPath(Folder),
                "ForceCommand internal-sftp", "Subsystem sftp internal-sftp") + "\n");
            Directory.CreateDirectory("/run/sshd");
            // In a mount namespace of its own, so the binds stay with it; it ends with this program.
            sshd = Process.Start(new ProcessStartInfo("unshare", "-m --propagation private sh -c \"mount --bind " + dir + "/passwd /etc/passwd && mount --bind "
                + dir + "/shadow /etc/shadow && exec setpriv --pdeathsig KILL /usr/sbin/sshd -D -e -f " + dir + "/sshd_config\"")
                { UseShellExecute = false, RedirectStandardError = true });
            sshd.ErrorDataReceived += (sender, e) => { };
            sshd.BeginErrorReadLine();
            for (int i = 0; i < 50; i++)
            {
                try { using (var c = new TcpClient()) { c.Connect(Address, 22); return; } }
                catch (SocketException) { Thread.Sleep(100); }
            }
            Log("SFTP did not start");
        }

        static void Run(string tool, string arguments)
        {
            using (var p = Process.Start(new ProcessStartInfo(tool, arguments) { UseShellExecute = false, RedirectStandardError = true }))
            {
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) { throw new InvalidOperationException(tool + " " + arguments + ": " + error); }
            }
        }

        /// <summary>One raw socket on the card takes the TDCP frames for all the P600 devices.</summary>
        public static void ListenForFrames(string card, List<DcpDevice> devices)
        {
            if (devices.Count == 0) { return; }
            socket = Socket(17, 3, 0x4854); // AF_PACKET, SOCK_RAW, htons(0x5448)
            if (socket < 0) { throw new InvalidOperationException("socket " + Marshal.GetLastWin32Error()); }
            var address = new byte[20];
            address[0] = 17; address[2] = 0x54; address[3] = 0x48;
            BitConverter.GetBytes((int)if_nametoindex(card)).CopyTo(address, 4);
            if (bind(socket, address, address.Length) != 0) { throw new InvalidOperationException("bind " + Marshal.GetLastWin32Error()); }
            new Thread(() =>
            {
                var buffer = new byte[2048];
                while (true)
                {
                    long n = (long)recv(socket, buffer, (IntPtr)buffer.Length, 0);
                    if (n <= 0) { continue; }
                    byte[] frame = buffer.Take((int)n).ToArray();
                    foreach (DcpDevice device in devices) { lock (device) { device.Answer(frame); } }
                }
            }) { IsBackground = true }.Start();
        }

        void Answer(byte[] f)
        {
            if (f.Length < 28 || (f[12] << 8 | f[13]) != 0x5448) { return; }
            byte[] dst = f.Take(6).ToArray(), src = f.Skip(6).Take(6).ToArray(), xid = f.Skip(20).Take(4).ToArray();
            if (src.SequenceEqual(Mac)) { return; }
            bool toMe = dst.SequenceEqual(Mac), toAll = dst.SequenceEqual(ScanMulticast);
            int frameType = f[16], mark = f[17], option = f[24], child = f[25], length = f[26] << 8 | f[27];
            if (toAll && frameType == 0xFF && mark == 0x01 && option == 0xFF && child == 0xFF)
            {
                var scan = new List<byte>();
                scan.AddRange(Block(0x01, 0x01, Encoding.UTF8.GetBytes(NetworkName)));
                scan.AddRange(Block(0x01, 0x02, Mac));
                scan.AddRange(Block(0x01, 0x03, Address.GetAddressBytes().Concat(Mask.GetAddressBytes()).Concat(Gateway.GetAddressBytes()).ToArray()));
                scan.AddRange(Block(0x02, 0x01, Encoding.UTF8.GetBytes(Type + "\n")));
                scan.AddRange(Block(0x02, 0x02, Encoding.UTF8.GetBytes(DeviceName)));
                scan.AddRange(Block(0x02, 0x03, Encoding.UTF8.GetBytes(SerialNumber)));
                scan.AddRange(Block(0x02, 0x04, new byte[] { 0, 0, 0, 0 }));
                scan.AddRange(Block(0x02, 0x06, new byte[] { 0, 0, 0, (byte)Position }));
                scan.AddRange(Block(0x02, 0x07, Encoding.UTF8.GetBytes(SoftwareVersion + "\n")));
                scan.AddRange(Block(0x02, 0x08, Encoding.UTF8.GetBytes(HardwareVersion + "\n")));
                Reply(src, 0x02, xid, Block(0xFF, 0xFF, scan.ToArray()));
            }
            else if (toAll && frameType == 0xFF && mark == 0x04 && option == 0xFF && child == 0x01 && length == 8)
            {
                // The time broadcast: seconds since 1970 (UTC), most significant byte first; the answer byte 0x00 means done.
                long seconds = 0;
                for (int i = 28; i < 36; i++) { seconds = seconds << 8 | f[i]; }
                SetClock(seconds * 1000);
                Reply(src, 0x08, xid, Block(0xFF, 0x01, new byte[] { 0x00 }));
            }
            else if (toMe && frameType == 0x01 && mark == 0x04 && option == 0x01 && child == 0x03 && length == 12)
            {
                var ip = new IPAddress(f.Skip(28).Take(4).ToArray());
                var mask = new IPAddress(f.Skip(32).Take(4).ToArray());
                // The answer byte 0x00 means done.
                bool ok = Usable(ip, mask);
                if (ok) { MoveAfterAnswer(ip, mask, new IPAddress(f.Skip(36).Take(4).ToArray())); }
                else { Log("refused address " + ip + " with mask " + mask); }
                Reply(src, 0x08, xid, Block(0x01, 0x03, new[] { ok ? (byte)0x00 : (byte)0x01 }));
                Move();
            }
            else if (toMe && frameType == 0x01 && mark == 0x04 && option == 0x03 && child == 0x01 && length == 8)
            {
                // The blink request is only logged; nothing blinks.
                Log("blinking " + (f[28] << 8 | f[29]) + " ms on, " + (f[30] << 8 | f[31]) + " ms off for " + (f[32] << 24 | f[33] << 16 | f[34] << 8 | f[35]) + " ms");
                Reply(src, 0x08, xid, Block(0x03, 0x01, new byte[] { 0x00 }));
            }
        }

        static byte[] Block(byte option, byte child, byte[] data)
        {
            return new[] { option, child, (byte)(data.Length >> 8), (byte)data.Length }.Concat(data).ToArray();
        }

        void Reply(byte[] to, byte mark, byte[] xid, byte[] block)
        {
            var frame = to.Concat(Mac).Concat(new byte[] { 0x54, 0x48, 0x00, 0x01, 0x01, mark, (byte)(block.Length >> 8), (byte)block.Length })
                .Concat(xid).Concat(block).Concat(new byte[4]).ToList();
            // Padded to Ethernet's 60-byte minimum, as a device's card sends it.
            frame.AddRange(new byte[Math.Max(0, 60 - frame.Count)]);
            send(socket, frame.ToArray(), (IntPtr)frame.Count, 0);
        }

        [DllImport("libc", SetLastError = true, EntryPoint = "socket")] static extern int Socket(int domain, int type, int protocol);
        [DllImport("libc", SetLastError = true)] static extern int bind(int fd, byte[] addr, int length);
        [DllImport("libc", SetLastError = true)] static extern uint if_nametoindex(string name);
        [DllImport("libc", SetLastError = true)] static extern IntPtr recv(int fd, byte[] buffer, IntPtr length, int flags);
        [DllImport("libc", SetLastError = true)] static extern IntPtr send(int fd, byte[] buffer, IntPtr length, int flags);
    }
}
