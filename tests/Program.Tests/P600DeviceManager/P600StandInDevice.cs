// Stand-in P600 device for the device manager's P600 tests and tries: the TDCP stand-in of the DCP
// tests (raw frames on its veth end) with an IPv4 address on that end and an SNMP v1/v2c agent on
// UDP 161 inside its namespace, which answers get, set and get-bulk from a table of values and keeps
// what is set; on request an SFTP endpoint on port 22 there (Debian's sshd with its internal SFTP
// server), which lets the code's users in without a password.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Program.Tests.DCP;

namespace Program.Tests.P600DeviceManager
{
    public sealed class P600StandInDevice : IDisposable
    {
        public readonly TDCPStandInDevice TDCP = new TDCPStandInDevice();
        /// <summary>The agent's values by object identifier; a set replaces one.</summary>
        public readonly Dictionary<ObjectIdentifier, ISnmpData> Values = new Dictionary<ObjectIdentifier, ISnmpData>();
        /// <summary>Every variable set, in order, with the community it came with.</summary>
        public readonly List<Tuple<string, Variable>> Sets = new List<Tuple<string, Variable>>();
        /// <summary>When false the agent stays silent (a device without SNMP).</summary>
        public volatile bool Answering = true;

        readonly UdpClient udp;
        readonly Thread thread;
        volatile bool running = true;

        public P600StandInDevice()
        {
            Run(TDCPStandInDevice.IpTool, "netns exec " + TDCP.Namespace + " ip addr add " + TDCP.IP + "/30 dev " + TDCP.DeviceEnd);
            Run(TDCPStandInDevice.IpTool, "netns exec " + TDCP.Namespace + " ip link set lo up");
            var ready = new ManualResetEventSlim();
            Exception failure = null;
            thread = new Thread(() =>
            {
                try
                {
                    // Only this thread enters the namespace; the socket stays bound to it.
                    int fd = open("/var/run/netns/" + TDCP.Namespace, 0);
                    if (fd < 0 || setns(fd, 0x40000000) != 0) { throw new InvalidOperationException("setns " + Marshal.GetLastWin32Error()); }
                    close(fd);
                    udpHolder = new UdpClient(new IPEndPoint(IPAddress.Any, 161));
                    udpHolder.Client.ReceiveTimeout = 200;
                }
                catch (Exception e) { failure = e; }
                ready.Set();
                if (failure == null) { Serve(); }
            }) { IsBackground = true };
            thread.Start();
            ready.Wait(5000);
            udp = udpHolder;
            if (failure != null) { Dispose(); throw failure; }
        }
        UdpClient udpHolder;

        public string Address { get { return TDCP.IP.ToString(); } }

        public void Put(string oid, ISnmpData value) { lock (Values) { Values[new ObjectIdentifier(oid)] = value; } }

        public ISnmpData Get(string oid) { lock (Values) { ISnmpData v; return Values.TryGetValue(new ObjectIdentifier(oid), out v) ? v : null; } }

        static int Compare(ObjectIdentifier a, ObjectIdentifier b)
        {
            uint[] x = a.ToNumerical(), y = b.ToNumerical();
            for (int i = 0; i < Math.Min(x.Length, y.Length); i++) { if (x[i] != y[i]) { return x[i].CompareTo(y[i]); } }
            return x.Length.CompareTo(y.Length);
        }

        void Serve()
        {
            while (running)
            {
                IPEndPoint from = null;
                byte[] request;
                try { request = udpHolder.Receive(ref from); }
                catch (SocketException) { continue; }
                catch (ObjectDisposedException) { return; }
                VersionCode version; OctetString community; SnmpType pdu; int id, a, b; List<Variable> vars;
                if (!Answering || !Messenger.Decode(request, out version, out community, out pdu, out id, out a, out b, out vars)) { continue; }
                var reply = new List<Variable>();
                int status = 0, index = 0;
                lock (Values)
                {
                    var sorted = Values.Keys.OrderBy(k => k, Comparer<ObjectIdentifier>.Create(Compare)).ToList();
                    for (int i = 0; i < vars.Count; i++)
                    {
                        Variable v = vars[i];
                        if (pdu == SnmpType.SetRequestPdu)
                        {
                            Values[v.Id] = v.Data;
                            Sets.Add(Tuple.Create(community.ToString(), v));
                            reply.Add(v);
                        }
                        else if (pdu == SnmpType.GetRequestPdu)
                        {
                            ISnmpData d;
                            if (Values.TryGetValue(v.Id, out d)) { reply.Add(new Variable(v.Id, d)); }
                            else if (version == VersionCode.V1) { status = 2; index = i + 1; reply.Add(v); }
                            else { reply.Add(new Variable(v.Id, DataFactory.CreateSnmpData(new byte[] { 0x80, 0 }))); }
                        }
                        else if (pdu == SnmpType.GetBulkRequestPdu)
                        {
                            ObjectIdentifier next = v.Id;
                            for (int r = 0; r < Math.Max(b, 1); r++)
                            {
                                ObjectIdentifier k = sorted.FirstOrDefault(o => Compare(o, next) > 0);
                                if (k == null) { reply.Add(new Variable(next, DataFactory.CreateSnmpData(new byte[] { 0x82, 0 }))); break; }
                                reply.Add(new Variable(k, Values[k]));
                                next = k;
                            }
                        }
                    }
                }
                byte[] answer = Messenger.Encode(version, community, SnmpType.ResponsePdu, id, status, index, reply);
                udpHolder.Send(answer, answer.Length, from);
            }
        }

        static void Run(string tool, string args)
        {
            var p = Process.Start(new ProcessStartInfo(tool, args) { UseShellExecute = false, RedirectStandardError = true });
            string err = p.StandardError.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0) { throw new InvalidOperationException(tool + " " + args + ": " + err); }
        }

        /// <summary>The device's file system seen over SFTP (its "/"), once StartSftp ran.</summary>
        public string SftpRoot;
        string sftpDir;
        public static readonly bool HasSshd = System.IO.File.Exists("/usr/sbin/sshd");

        /// <summary>
        /// Starts sshd inside the namespace, SFTP only, chrooted to SftpRoot with the device's folders
        /// /sytavik/system_update and /sytavik/log. The code's users ("sytavik", "<sftp-user>") exist only
        /// in a passwd and shadow bound over the real ones for sshd alone, with empty passwords that
        /// sshd accepts: the client's first, password-less attempt already lets them in.
        /// </summary>
        public void StartSftp()
        {
            // The chroot's path must be root's alone all the way up, which /tmp is not.
            sftpDir = "/run/p600sftp-" + TDCP.Namespace;
            SftpRoot = System.IO.Path.Combine(sftpDir, "root");
            foreach (string d in new[] { "sytavik/system_update", "sytavik/log" }) { System.IO.Directory.CreateDirectory(System.IO.Path.Combine(SftpRoot, d)); }
            Run("/bin/chown", "-R 65534:65534 " + SftpRoot + "/sytavik");
            string users = "", shadow = "";
            foreach (string user in new[] { "sytavik", "<sftp-user>" })
            {
                users += user + ":x:65534:65534::/:/usr/sbin/nologin\n";
                shadow += user + "::19000:0:99999:7:::\n";
            }
            System.IO.File.WriteAllText(sftpDir + "/passwd", System.IO.File.ReadAllText("/etc/passwd") + users);
            System.IO.File.WriteAllText(sftpDir + "/shadow", System.IO.File.ReadAllText("/etc/shadow") + shadow);
            Run("/usr/bin/ssh-keygen", "-q -t ed25519 -N \"\" -f " + sftpDir + "/host");
            System.IO.File.WriteAllText(sftpDir + "/sshd_config", string.Join("\n", "HostKey " + sftpDir + "/host", "PidFile none",
                "UsePAM no", "PermitEmptyPasswords yes", "PasswordAuthentication yes", "PubkeyAuthentication no",
                "KbdInteractiveAuthentication no", "AllowTcpForwarding no", "ChrootDirectory " + SftpRoot,
                "ForceCommand internal-sftp", "Subsystem sftp internal-sftp") + "\n");
            System.IO.Directory.CreateDirectory("/run/sshd");
            // `ip netns exec` gives the command a mount namespace of its own: the binds stay there.
            Process.Start(new ProcessStartInfo(TDCPStandInDevice.IpTool, "netns exec " + TDCP.Namespace + " sh -c \"mount --bind " + sftpDir + "/passwd /etc/passwd && mount --bind "
                + sftpDir + "/shadow /etc/shadow && exec /usr/sbin/sshd -D -f " + sftpDir + "/sshd_config\"") { UseShellExecute = false });
            for (int i = 0; i < 50; i++)
            {
                try { using (var c = new TcpClient()) { c.Connect(TDCP.IP, 22); return; } }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new InvalidOperationException("sshd did not start in " + TDCP.Namespace);
        }

        public void Dispose()
        {
            // Ends what runs in the namespace (sshd and its sessions), all of it started here.
            if (sftpDir != null)
            {
                var pids = Process.Start(new ProcessStartInfo(TDCPStandInDevice.IpTool, "netns pids " + TDCP.Namespace) { UseShellExecute = false, RedirectStandardOutput = true });
                foreach (string pid in pids.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)) { if (int.Parse(pid) == Process.GetCurrentProcess().Id) { continue; } try { Process.GetProcessById(int.Parse(pid)).Kill(); } catch (ArgumentException) { } }
                System.IO.Directory.Delete(sftpDir, true);
            }
            running = false;
            if (udp != null) { udp.Close(); }
            if (thread != null) { thread.Join(2000); }
            TDCP.Dispose();
        }

        [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] static extern int setns(int fd, int nstype);
        [DllImport("libc", SetLastError = true)] static extern int close(int fd);
    }
}
