// Stand-in P600 device for the device manager's P600 tests and tries: the TDCP stand-in of the DCP
// tests (raw frames on its veth end) with an IPv4 address on that end and an SNMP v1/v2c agent on
// UDP 161 inside its namespace, which answers get, set and get-bulk from a table of values and keeps
// what is set.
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

        public void Dispose()
        {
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
