using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Program.Tests.DeviceManager
{
    /// <summary>
    /// Stand-in for a TUDP2019 device (the real one can't be had). It sits at the far end of a veth pair
    /// whose other end, the card <see cref="Card"/>, is the only one the tests scan on; the far end lies in
    /// a network namespace made here, so nothing reaches the machine's real card. It answers the scan and
    /// set-time requests on UDP port 1024, to the port after the sender's (where the connector listens).
    /// Needs root and the ip command.
    /// </summary>
    internal sealed class StandInDevice : IDisposable
    {
        // Names and addresses carry the process id, so that test runs side by side on one machine
        // do not meet.
        private static readonly int Id = Process.GetCurrentProcess().Id;
        public static readonly string Card = "ptv" + Id;
        private static readonly string Peer = "ptp" + Id;
        private static readonly string Namespace = "pt-dev-" + Id;
        private static readonly string Subnet = "10.79." + (Id % 250);

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags);

        [DllImport("libc", SetLastError = true)]
        private static extern int setns(int fd, int nstype);

        private UdpClient __Socket;

        /// <summary>When set, the device answers with this id instead of the request's.</summary>
        public string AnswerId;

        /// <summary>Every request the device received, in order.</summary>
        public readonly BlockingCollection<JObject> Requests = new BlockingCollection<JObject>();

        public StandInDevice()
        {
            Ip("link del " + Card, false);
            Ip("netns del " + Namespace, false);
            Ip("netns add " + Namespace);
            Ip("link add " + Card + " type veth peer name " + Peer + " netns " + Namespace);
            Ip("addr add " + Subnet + ".1/24 dev " + Card);
            Ip("link set " + Card + " up");
            Ip("-n " + Namespace + " addr add " + Subnet + ".2/24 dev " + Peer);
            Ip("-n " + Namespace + " link set " + Peer + " up");
            // The network card list takes only cards that have a gateway.
            Ip("route add 10.80." + (Id % 250) + ".0/24 via " + Subnet + ".2 dev " + Card);

            Exception error = null;
            var opened = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                UdpClient socket = null;
                try
                {
                    // Only this thread enters the namespace; the socket stays in it.
                    int fd = open("/var/run/netns/" + Namespace, 0);
                    if (fd < 0 || setns(fd, 0x40000000) != 0)
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }
                    socket = new UdpClient(new IPEndPoint(IPAddress.Any, 1024));
                }
                catch (Exception e)
                {
                    error = e;
                }
                __Socket = socket;
                opened.Set();
                if (socket != null)
                {
                    Serve(socket);
                }
            });
            thread.IsBackground = true;
            thread.Start();
            opened.WaitOne();
            if (error != null)
            {
                Dispose();
                throw error;
            }
        }

        private void Serve(UdpClient socket)
        {
            try
            {
                while (true)
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    JObject request = JObject.Parse(Encoding.UTF8.GetString(socket.Receive(ref from)));
                    Requests.Add(request);
                    JObject answer = new JObject();
                    answer["id"] = AnswerId ?? (string)request["id"];
                    answer["method"] = request["method"];
                    answer["time"] = DateTime.Now.ToString("o");
                    answer["status"] = "ok";
                    if ((string)request["method"] == "sytavik.event.property.scan")
                    {
                        JObject properties = new JObject();
                        properties["name"] = "Stand-in CM710";
                        properties["type"] = "CM710";
                        properties["state"] = "run";
                        properties["hw_ver"] = "1.0";
                        properties["sw_ver"] = "2.3.4";
                        properties["slave_id"] = "3";
                        properties["sn"] = "SN0001";
                        properties["redumode"] = "0";
                        answer["params"] = new JObject(new JProperty("properties", properties));
                    }
                    byte[] data = Encoding.UTF8.GetBytes(answer.ToString());
                    socket.Send(data, data.Length, new IPEndPoint(from.Address, from.Port + 1));
                }
            }
            catch (Exception)
            {
                // The socket was closed.
            }
        }

        public void Dispose()
        {
            if (__Socket != null)
            {
                __Socket.Close();
            }
            // Deleting one end removes the pair and its route at once (a deleted namespace only later).
            Ip("link del " + Card, false);
            Ip("netns del " + Namespace, false);
        }

        private static void Ip(string arguments, bool check = true)
        {
            var start = new ProcessStartInfo("ip", arguments) { UseShellExecute = false, RedirectStandardError = true };
            using (Process ip = Process.Start(start))
            {
                string error = ip.StandardError.ReadToEnd();
                ip.WaitForExit();
                if (check && ip.ExitCode != 0)
                {
                    throw new InvalidOperationException("ip " + arguments + ": " + error);
                }
            }
        }
    }
}
