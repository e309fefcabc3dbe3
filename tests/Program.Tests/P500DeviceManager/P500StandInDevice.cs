// Stand-in P500 device for the P500 plug-in's tests: UDP JSON on port 1024 of the test card's address,
// replies to the sender's port + 1. Files travel in chunks of one layout (method[64], id[32], file size,
// seek, length, data[1024]): it sends its configuration and log that way and takes configurations and
// firmware the same way. Every other command is recorded and answered with Code (0 unless a test says).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Program.Tests.P500DeviceManager
{
    public sealed class P500StandInDevice : IDisposable
    {
        public string Config = "<DEVICE><CPU name=\"pu510-test\" model=\"PU510\" hw_ver=\"HW-A\" sw_ver=\"V1.0.0\" sn_number=\"PU510-0007\">"
            + "<NET slot=\"0\" name=\"ETH1\" ipaddr=\"10.211.7.1\" netmask=\"255.255.255.252\" gateway=\"10.211.7.2\" macaddr=\"02-50-35-00-00-07\" /></CPU>"
            + "<SYSTEM language=\"1\" time_mode=\"0\" time_zone=\"UTC+08:00\" display_time=\"30\" password=\"123456\" enable_database=\"1\" sheet_num=\"4\" minTime=\"1\" maxTime=\"60\" />"
            + "<ACTIVATION status=\"1\" remain_day=\"30\" /></DEVICE>";
        public byte[] Log = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Range(0, 150).Select(i => "line " + i + " of the device log\n")));
        public int Code = 0;
        public readonly List<JToken> Commands = new List<JToken>();
        public readonly Dictionary<string, byte[]> Received = new Dictionary<string, byte[]>();

        private readonly UdpClient Socket;
        private readonly Thread Listener;
        private readonly Dictionary<string, MemoryStream> Incoming = new Dictionary<string, MemoryStream>();

        public P500StandInDevice(string address)
        {
            Socket = new UdpClient(new IPEndPoint(IPAddress.Parse(address), 1024));
            Listener = new Thread(Listen) { IsBackground = true };
            Listener.Start();
        }

        private void Listen()
        {
            try
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] data = Socket.Receive(ref from);
                    var to = new IPEndPoint(from.Address, from.Port + 1);
                    if (data[0] == (byte)'{') Answer(JObject.Parse(Encoding.UTF8.GetString(data)), to);
                    else TakeChunk(data, to);
                }
            }
            catch (Exception) { }
        }

        private void Answer(JToken request, IPEndPoint to)
        {
            string method = (string)request["method"], cmd = (string)request["cmd"];
            var reply = new JObject { ["id"] = request["id"], ["method"] = method, ["code"] = Code };
            if (method == "sytavik.event.get.config" || method == "sytavik.event.get.log")
            {
                byte[] file = method.EndsWith("log") ? Log : Encoding.UTF8.GetBytes(Config);
                int seek = cmd == "begin" ? 0 : (int)request["file_seek"] + 1024;
                if (seek < file.Length) { SendChunk(method, (string)request["id"], file, seek, to); return; }
                reply["cmd"] = "end";
            }
            else if (cmd == "begin") { lock (Incoming) Incoming[method] = new MemoryStream(); reply["file_seek"] = 0; }
            else if (cmd == "end") { lock (Received) Received[method] = Incoming[method].ToArray(); return; }
            else lock (Commands) Commands.Add(request);
            Send(Encoding.UTF8.GetBytes(reply.ToString()), to);
        }

        private void TakeChunk(byte[] data, IPEndPoint to)
        {
            string method = Encoding.ASCII.GetString(data, 0, 64).TrimEnd('\0'), id = Encoding.ASCII.GetString(data, 64, 32).TrimEnd('\0');
            int seek = BitConverter.ToInt32(data, 100), length = BitConverter.ToInt32(data, 104);
            lock (Incoming) { Incoming[method].Position = seek; Incoming[method].Write(data, 108, length); }
            Send(Encoding.UTF8.GetBytes(new JObject { ["id"] = id, ["method"] = method, ["code"] = Code, ["file_seek"] = seek }.ToString()), to);
        }

        private void SendChunk(string method, string id, byte[] file, int seek, IPEndPoint to)
        {
            var chunk = new byte[108 + 1024];
            Encoding.ASCII.GetBytes(method).CopyTo(chunk, 0);
            Encoding.ASCII.GetBytes(id).CopyTo(chunk, 64);
            int length = Math.Min(1024, file.Length - seek);
            BitConverter.GetBytes(file.Length).CopyTo(chunk, 96);
            BitConverter.GetBytes(seek).CopyTo(chunk, 100);
            BitConverter.GetBytes(length).CopyTo(chunk, 104);
            Array.Copy(file, seek, chunk, 108, length);
            Send(chunk, to);
        }

        private void Send(byte[] data, IPEndPoint to)
        {
            lock (Socket) Socket.Send(data, data.Length, to);
        }

        public void Dispose()
        {
            Socket.Close();
            Listener.Join(2000);
        }
    }
}
