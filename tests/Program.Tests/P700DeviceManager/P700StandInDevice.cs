// Stand-in P700 device for the P700 plug-in's tests: UDP JSON on port 1024 of the test card's address,
// replies to the sender's port + 1. Files travel as FileDataStruct chunks: it sends its IO modules and its
// configuration that way and takes IO modules and firmware the same way. Every other command is recorded
// and answered with Code (0 unless a test says).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using ValriNia.Common.TATK;
using ValriNia.P700.Remoter;

namespace Program.Tests.P700DeviceManager
{
    public sealed class P700StandInDevice : IDisposable
    {
        public string IO = "<Root_Node><LOC type=\"1\" name=\"PU710\" interface=\"1\" id=\"1\" count=\"1\" slot=\"0\">"
            + "<DI type=\"1\" name=\"DI710\" id=\"1\" DI=\"2\" addr_in=\"0\" slot=\"1\"><channel slot=\"1\" name=\"CH1\" mode=\"2\" /><channel slot=\"2\" name=\"CH2\" mode=\"2\" /></DI>"
            + "</LOC></Root_Node>";
        public string Config = "<Root_Node />";
        public int Code = 0;
        public readonly List<JToken> Commands = new List<JToken>();
        public readonly Dictionary<string, byte[]> Received = new Dictionary<string, byte[]>();

        private readonly UdpClient Socket;
        private readonly Thread Listener;
        private readonly Dictionary<string, MemoryStream> Incoming = new Dictionary<string, MemoryStream>();

        public P700StandInDevice(string address)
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
            if (method == "sytavik.event.get.io" || method == "sytavik.event.get.config")
            {
                byte[] file = Encoding.UTF8.GetBytes(method.EndsWith("io") ? IO : Config);
                int seek = cmd == "begin" ? 0 : (int)request["file_seek"] + 2048;
                var frame = new FileDataFrame { FileSeek = seek, DataContent = file.Skip(seek).Take(2048).ToArray() };
                Send(P700RemoteTaskManager.GetDataBytes(frame, method, (string)request["id"], "", file.Length, seek + 2048 >= file.Length ? "end" : "continue"), to);
                return;
            }
            lock (Commands) Commands.Add(request);
            Send(Encoding.UTF8.GetBytes(new JObject { ["id"] = request["id"], ["method"] = method, ["code"] = Code }.ToString()), to);
        }

        private void TakeChunk(byte[] data, IPEndPoint to)
        {
            RemoteTaskConstClass.TryGetObject(data, typeof(FileDataStruct), out object read);
            var chunk = (FileDataStruct)read;
            lock (Incoming)
            {
                if (chunk.FileSeek == 0) Incoming[chunk.MethodName] = new MemoryStream();
                Incoming[chunk.MethodName].Position = chunk.FileSeek;
                Incoming[chunk.MethodName].Write(chunk.Buffer, 0, chunk.BufSize);
                if (chunk.Cmd == "end") lock (Received) Received[chunk.MethodName] = Incoming[chunk.MethodName].ToArray();
            }
            Send(Encoding.UTF8.GetBytes(new JObject { ["id"] = chunk.RequestId, ["method"] = chunk.MethodName, ["code"] = Code, ["file_seek"] = chunk.FileSeek }.ToString()), to);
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
