// Part of the stand-in devices (see Program.cs): a P500 or P700 device on TUDP2019. It answers UDP JSON requests on port
// 1024 of its address (and the scan and set-time broadcasts) to the sender's port + 1. Files travel in binary chunks,
// each family in its own layout: P500 method[64] id[32] file size, seek, length (int32 each) data[1024]; P700
// method[32] id[32] cmd[16] seek, file size, length (int32 each) md5[32] time[32] code (int32) data[2048]. Its state is
// its configuration document (what get.config reads, which set.config changes), its IO configuration (the file that
// set.io stores and get.io reads, which get.config shows too), its clock, its start time and its log (get.log).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace Devices
{
    public sealed class TudpDevice : Device
    {
        public static readonly string[] P500Types = { "PU510", "CI510" }, P700Types = { "PU710", "CI710", "CM710", "CM720" };
        public static readonly string[] Types = P500Types.Concat(P700Types).ToArray();

        readonly bool p500;
        readonly int chunk;
        /// <summary>The devices of one program leave the factory with station ids 1, 2, ... in the order they are named.</summary>
        static int stations;
        readonly int station = Interlocked.Increment(ref stations);
        XmlDocument config;
        byte[] io;
        volatile UdpClient socket;
        readonly Dictionary<string, MemoryStream> uploads = new Dictionary<string, MemoryStream>();
        readonly Dictionary<string, JToken> beginnings = new Dictionary<string, JToken>();

        public TudpDevice(string type, string name, IPAddress address, string card, string folder)
            : base(type, name, address, card, folder)
        {
            p500 = P500Types.Contains(type);
            chunk = p500 ? 1024 : 2048;
        }

        public override void Start()
        {
            Directory.CreateDirectory(Folder);
            FactoryState();
            TakeAddress(Address);
            socket = Bind(Address);
            new Thread(Serve) { IsBackground = true }.Start();
            Log("started at " + Address);
        }

        static UdpClient Bind(IPAddress address)
        {
            var client = new UdpClient(AddressFamily.InterNetwork);
            client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            client.Client.Bind(new IPEndPoint(address, 1024));
            return client;
        }

        /// <summary>The scan and set-time requests are broadcast: one socket takes them for all the devices.</summary>
        public static void ListenForBroadcasts(List<TudpDevice> devices)
        {
            if (devices.Count == 0) { return; }
            UdpClient all = Bind(IPAddress.Any);
            all.EnableBroadcast = true;
            new Thread(() =>
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] data = all.Receive(ref from);
                    // The devices answer one after another, as a card's small receive buffer takes them.
                    for (int i = 0; i < devices.Count; i++)
                    {
                        TudpDevice device = devices[i];
                        int delay = 40 * i;
                        new Thread(() => { Thread.Sleep(delay); device.Handle(data, from, true); }) { IsBackground = true }.Start();
                    }
                }
            }) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (true)
            {
                UdpClient current = socket;
                var from = new IPEndPoint(IPAddress.Any, 0);
                byte[] data;
                try { data = current.Receive(ref from); }
                catch (Exception) { if (current != socket) { continue; } return; }
                Handle(data, from, false);
            }
        }

        void Handle(byte[] data, IPEndPoint from, bool broadcast)
        {
            var to = new IPEndPoint(from.Address, from.Port + 1);
            lock (this)
            {
                try
                {
                    if (data.Length > 0 && data[0] == (byte)'{')
                    {
                        JObject request = JObject.Parse(Encoding.UTF8.GetString(data));
                        // Of what goes to all devices, each answers the scan and takes the time.
                        string method = (string)request["method"];
                        if (!broadcast || method == "sytavik.event.property.scan" || method == "sytavik.event.set.time") { Answer(request, to); }
                    }
                    else if (!broadcast && data.Length >= (p500 ? 108 : 160)) { TakeChunk(data, to); }
                    Move();
                }
                catch (Exception e) { Log("could not read a request: " + e.Message); }
            }
        }

        void Answer(JObject request, IPEndPoint to)
        {
            string method = (string)request["method"], cmd = (string)request["cmd"], id = (string)request["id"];
            int code = 0;
            switch (method)
            {
                case "sytavik.event.property.scan":
                    var properties = new JObject
                    {
                        ["name"] = Element.GetAttribute("name"), ["type"] = Element.GetAttribute("model"), ["state"] = "run",
                        ["description"] = Element.GetAttribute("description"), ["hw_ver"] = HardwareVersion, ["sw_ver"] = SoftwareVersion,
                        ["slave_id"] = SlaveId, ["sn"] = SerialNumber,
                        // The device's role: 0 for the standby of a redundant pair, 1 for any other device.
                        ["redumode"] = Element.GetAttribute("redu_mode") == "1" && Element.GetAttribute("redu_status") != "1" ? "0" : "1",
                    };
                    Send(new JObject { ["id"] = id, ["method"] = method, ["time"] = Clock.ToString("o"), ["status"] = "ok",
                        ["params"] = new JObject { ["properties"] = properties } }, to);
                    return;
                case "sytavik.event.set.time":
                    SetClock((long)request["time"]);
                    break;
                case "sytavik.event.get.config":
                case "sytavik.event.get.io":
                case "sytavik.event.get.log":
                    if (cmd == "begin" || cmd == "continue") { SendFile(method, id, cmd == "begin" ? 0 : (int)request["file_seek"] + chunk, to); }
                    return;
                case "sytavik.event.set.config":
                case "sytavik.event.set.io":
                case "sytavik.event.set.upgrade":
                    // P500 only: the transfer is opened and closed by JSON requests, the chunks go between.
                    if (cmd == "begin")
                    {
                        string hardware = (string)request["hw_version"];
                        if (method.EndsWith("upgrade") && hardware != null && !hardware.Split(';', ',').Contains(HardwareVersion))
                        {
                            Log("refused firmware for hardware " + hardware);
                            code = 2;
                            break;
                        }
                        uploads[method] = new MemoryStream();
                        beginnings[method] = request;
                        Send(new JObject { ["id"] = id, ["method"] = method, ["code"] = 0, ["file_seek"] = 0 }, to);
                        return;
                    }
                    if (cmd == "end" && uploads.ContainsKey(method)) { Finish(method, uploads[method].ToArray()); }
                    uploads.Remove(method);
                    return;
                case "sytavik.event.set.restart":
                    Started = DateTime.Now;
                    Log("restarted");
                    break;
                case "sytavik.event.set.factory":
                    FactoryState();
                    Log("reset to its factory settings");
                    break;
                case "sytavik.event.set.link":
                    Log("blinking" + (request["link_time"] != null ? " for " + request["link_time"] + " s" : ""));
                    break;
                case "sytavik.event.set.activation":
                    string activation = (string)request["code"];
                    if (string.IsNullOrWhiteSpace(activation)) { code = 3; Log("refused an empty activation code"); break; }
                    XmlElement state = (XmlElement)config.SelectSingleNode("//ACTIVATION");
                    state.SetAttribute(state.HasAttribute("status") ? "status" : "state", "1");
                    state.SetAttribute("remain_day", "0");
                    Log("activated with code " + activation);
                    break;
                case "sytavik.event.set.switch":
                    Element.SetAttribute("redu_status", Element.GetAttribute("redu_status") == "1" ? "0" : "1");
                    Log(Element.GetAttribute("redu_status") == "1" ? "now the host" : "now the standby");
                    break;
                case "sytavik.event.set.vpn":
                    Log("VPN " + request.ToString(Newtonsoft.Json.Formatting.None));
                    break;
                default:
                    Log("does not know " + method);
                    code = 1;
                    break;
            }
            Send(new JObject { ["id"] = id, ["method"] = method, ["code"] = code, ["time"] = Clock.ToString("o") }, to);
        }

        /// <summary>Sends the chunk of the file at the seek, or (P500) the end when the file is all sent.</summary>
        void SendFile(string method, string id, int seek, IPEndPoint to)
        {
            byte[] file = method.EndsWith("config") ? Encoding.UTF8.GetBytes(CurrentConfig().OuterXml)
                : method.EndsWith("io") ? io : Encoding.UTF8.GetBytes(LogText.ToString());
            int length = Math.Max(0, Math.Min(chunk, file.Length - seek));
            if (p500)
            {
                if (length == 0)
                {
                    Send(new JObject { ["id"] = id, ["method"] = method, ["code"] = 0, ["cmd"] = "end" }, to);
                    return;
                }
                var data = new byte[108 + chunk];
                Encoding.ASCII.GetBytes(method).CopyTo(data, 0);
                Encoding.ASCII.GetBytes(id).CopyTo(data, 64);
                BitConverter.GetBytes(file.Length).CopyTo(data, 96);
                BitConverter.GetBytes(seek).CopyTo(data, 100);
                BitConverter.GetBytes(length).CopyTo(data, 104);
                Array.Copy(file, seek, data, 108, length);
                Send(data, to);
            }
            else
            {
                var data = new byte[160 + chunk];
                Encoding.ASCII.GetBytes(method).CopyTo(data, 0);
                Encoding.ASCII.GetBytes(id).CopyTo(data, 32);
                Encoding.ASCII.GetBytes(seek + chunk >= file.Length ? "end" : "continue").CopyTo(data, 64);
                BitConverter.GetBytes(seek).CopyTo(data, 80);
                BitConverter.GetBytes(file.Length).CopyTo(data, 84);
                BitConverter.GetBytes(length).CopyTo(data, 88);
                Encoding.ASCII.GetBytes(Hex(MD5.Create().ComputeHash(file))).CopyTo(data, 92);
                Encoding.ASCII.GetBytes(((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds).ToString()).CopyTo(data, 124);
                Array.Copy(file, seek, data, 160, length);
                Send(data, to);
            }
        }

        /// <summary>Takes a chunk of a file sent to the device; (P700) the last one closes the file.</summary>
        void TakeChunk(byte[] data, IPEndPoint to)
        {
            string method, id, cmd = null, md5 = null;
            int seek, length, offset;
            if (p500)
            {
                method = Text(data, 0, 64); id = Text(data, 64, 32);
                seek = BitConverter.ToInt32(data, 100); length = BitConverter.ToInt32(data, 104); offset = 108;
            }
            else
            {
                method = Text(data, 0, 32); id = Text(data, 32, 32); cmd = Text(data, 64, 16); md5 = Text(data, 92, 32);
                seek = BitConverter.ToInt32(data, 80); length = BitConverter.ToInt32(data, 88); offset = 160;
                if (cmd == "cancel") { uploads.Remove(method); Log("transfer of " + method + " cancelled"); return; }
                if (seek == 0) { uploads[method] = new MemoryStream(); }
            }
            int code = 0;
            if (!uploads.ContainsKey(method) || length < 0 || length > chunk || offset + length > data.Length) { code = 4; }
            else
            {
                MemoryStream file = uploads[method];
                file.Position = seek;
                file.Write(data, offset, length);
                if (cmd == "end")
                {
                    uploads.Remove(method);
                    if (md5.Length > 0 && !string.Equals(md5, Hex(MD5.Create().ComputeHash(file.ToArray())), StringComparison.OrdinalIgnoreCase))
                    {
                        Log("refused " + method + ": its checksum does not match");
                        code = 5;
                    }
                    else { Finish(method, file.ToArray()); }
                }
            }
            Send(new JObject { ["id"] = id, ["method"] = method, ["code"] = code, ["file_seek"] = seek }, to);
        }

        /// <summary>What the device does with a file it was sent; the file stays in its folder.</summary>
        void Finish(string method, byte[] file)
        {
            if (method.EndsWith("upgrade"))
            {
                File.WriteAllBytes(Path.Combine(Folder, "firmware.tar.gz"), file);
                JToken begin;
                string version = (beginnings.TryGetValue(method, out begin) ? (string)begin["sw_version"] : null)
                    ?? FirmwareVersion(file, "FIRMWARE_VERSION");
                if (version != null) { SoftwareVersion = version; }
                SoftwareDate = Clock.ToString("yyyy-MM-dd HH:mm:ss");
                Log("firmware of " + file.Length + " bytes installed, now running " + SoftwareVersion);
                Started = DateTime.Now;
            }
            else if (method.EndsWith("io"))
            {
                io = file;
                File.WriteAllBytes(Path.Combine(Folder, "io.xml"), file);
                Log("IO configuration of " + file.Length + " bytes stored");
            }
            else
            {
                File.WriteAllBytes(Path.Combine(Folder, "config.xml"), file);
                var written = new XmlDocument();
                written.LoadXml(Encoding.UTF8.GetString(file).TrimStart('\uFEFF'));
                Merge(written.DocumentElement, null);
                Log("configuration stored: " + Element.GetAttribute("name"));
                var port = (XmlElement)config.SelectSingleNode("//NET");
                IPAddress moved;
                if (port != null && IPAddress.TryParse(port.GetAttribute("ipaddr"), out moved) && !moved.Equals(Address)) { moveTo = moved; }
            }
        }

        /// <summary>A new address for the device's first port: it moves there once it has answered from the old one.</summary>
        IPAddress moveTo;

        void Move()
        {
            if (moveTo == null) { return; }
            TakeAddress(moveTo);
            UdpClient old = socket;
            socket = Bind(moveTo);
            old.Close();
            Log("moved to " + moveTo);
            moveTo = null;
        }

        /// <summary>
        /// Takes what set.config wrote into the configuration: each element with attributes goes onto the element of its
        /// name (and slot or port) that the device has; what the device has no element for describes the device itself
        /// (its name, its redundancy mode).
        /// </summary>
        void Merge(XmlElement written, XmlElement context)
        {
            foreach (XmlElement child in written.ChildNodes.OfType<XmlElement>())
            {
                if (child.Attributes.Count == 0) { Merge(child, context); continue; }
                string key = child.HasAttribute("slot") ? "slot" : child.HasAttribute("port") ? "port" : null;
                // A network port goes onto the device's port of its slot, whatever the element is called.
                string tag = child.HasAttribute("ipaddr") ? "NET" : child.Name;
                XmlElement match = (context ?? config.DocumentElement).SelectNodes("descendant-or-self::" + tag).OfType<XmlElement>()
                    .FirstOrDefault(e => key == null || e.GetAttribute(key) == child.GetAttribute(key));
                foreach (XmlAttribute attribute in child.Attributes)
                {
                    // A port keeps its name and its MAC address.
                    if (tag == "NET" && (attribute.Name == "name" || attribute.Name == "macaddr")) { continue; }
                    string name = match == null && child.Name == "REDUNDANCY" && attribute.Name == "mode" ? "redu_mode" : attribute.Name;
                    (match ?? Element).SetAttribute(name, attribute.Value);
                }
                if (match != null) { Merge(child, match); }
            }
        }

        /// <summary>The device's station id: a CI510's is its SLAVE slave_id, a P700's its id.</summary>
        string SlaveId
        {
            get
            {
                var slave = (XmlElement)config.SelectSingleNode("//SLAVE[@slave_id]");
                return slave != null ? slave.GetAttribute("slave_id") : Element.HasAttribute("id") ? Element.GetAttribute("id") : "1";
            }
        }

        /// <summary>The element that describes the device (its model, name and position).</summary>
        XmlElement Element { get { return (XmlElement)config.SelectSingleNode("//*[@model]"); } }

        XmlDocument CurrentConfig()
        {
            var current = (XmlDocument)config.Clone();
            foreach (XmlElement e in current.SelectNodes("//*[@cur_time]")) { e.SetAttribute("cur_time", Clock.ToString("yyyy-MM-dd HH:mm:ss")); }
            foreach (XmlElement e in current.SelectNodes("//*[@run_time]")) { e.SetAttribute("run_time", ((long)(DateTime.Now - Started).TotalSeconds).ToString()); }
            foreach (XmlElement e in current.SelectNodes("//*[@sw_ver]")) { e.SetAttribute("sw_ver", SoftwareVersion); e.SetAttribute("sw_date", SoftwareDate); }
            // Its IO configuration, as last stored, stands beside its device element: a P700's LOC, a CI510's CI with its LOC.
            if (Type != "PU510")
            {
                var stored = new XmlDocument();
                try { stored.LoadXml(Encoding.UTF8.GetString(io).TrimStart('\uFEFF')); }
                catch (XmlException) { return current; }
                foreach (XmlElement e in stored.DocumentElement.ChildNodes.OfType<XmlElement>()) { current.DocumentElement.AppendChild(current.ImportNode(e, true)); }
            }
            return current;
        }

        /// <summary>The configuration and IO configuration the device leaves its factory with.</summary>
        void FactoryState()
        {
            string mac = string.Join(p500 ? "-" : ":", new byte[] { 2, 0x50, 0x35 }.Concat(Address.GetAddressBytes().Skip(1)).Select(b => b.ToString("X2")));
            string net = "ipaddr=\"" + Address + "\" netmask=\"" + Mask + "\" gateway=\"" + Gateway + "\" macaddr=\"" + mac + "\"";
            string second = "ipaddr=\"192.168.1.10\" netmask=\"255.255.255.0\" gateway=\"192.168.1.1\" macaddr=\"" + mac.Substring(0, mac.Length - 2) + "FF\"";
            string device = "model=\"" + Type + "\" name=\"" + Name + "\"";
            string xml, ioXml;
            if (p500)
            {
                xml = "<DEVICE><CPU " + device + " hw_ver=\"" + HardwareVersion + "\" sw_ver=\"\" sw_date=\"\" sn_number=\"" + SerialNumber + "\" cur_time=\"\" run_time=\"\">"
                    + "<NET slot=\"0\" name=\"ETH1\" " + net + " /><NET slot=\"1\" name=\"ETH2\" " + second + " />"
                    + "<COM slot=\"0\" mode=\"0\" enable=\"1\" speed=\"9600\" lenght=\"8\" parity=\"0\" stop=\"1\" address=\"1\" timeout=\"1000\" />"
                    + "<IO DI=\"8\" DO=\"8\" AI=\"4\" AO=\"2\" /></CPU>"
                    + "<SYSTEM language=\"1\" time_mode=\"0\" time_zone=\"UTC+08:00\" display_time=\"30\" password=\"123456\" enable_database=\"1\" sheet_num=\"4\" minTime=\"1\" maxTime=\"60\" />"
                    + "<ACTIVATION status=\"0\" remain_day=\"30\" />"
                    + (Type == "PU510"
                        ? "<SIM_CARD name=\"CMCC\" type=\"LTE\" iccid=\"89860000000000000000\" imei=\"860000000000000\" signal=\"20\" />"
                          + "<GPS state=\"1\" latitude=\"31.2304\" longitude=\"121.4737\" altitude=\"4\" accuracy=\"5\" satellite_num=\"7\" />"
                        : "<SLAVE slave_id=\"1\" mode=\"TRUBUS_TCP\"><TCP timeout=\"1000\" tcp_port=\"502\" />"
                          + "<COM port=\"0\" slot=\"0\" enable=\"1\" speed=\"9600\" databits=\"8\" parity=\"None\" stopbits=\"1\" delay_time=\"10\" timeout=\"1000\" />"
                          + "<COM port=\"1\" slot=\"1\" enable=\"0\" speed=\"9600\" databits=\"8\" parity=\"None\" stopbits=\"1\" delay_time=\"10\" timeout=\"1000\" /></SLAVE>")
                    + "</DEVICE>";
                // Its IO configuration from the factory: the first IO tab (LOC_0, type 80) with a DI510 and an AI530 in its first
                // two positions, each channel with its position and type, as the device manager's IO page saves it (set.io).
                ioXml = "<Root_Node><CI model=\"" + Type + "\"><LOC type=\"80\" name=\"LOC_0\" interface=\"TRUBUS\" DO=\"0\" DI=\"8\" AO=\"0\" AI=\"4\" id=\"0\">"
                    + "<MODULE id=\"0\" type=\"0\" name=\"DI510\" category=\"DI\" DO=\"0\" DI=\"8\" AO=\"0\" AI=\"0\">" + Channels(8, "0") + "</MODULE>"
                    + "<MODULE id=\"1\" type=\"3\" name=\"AI530\" category=\"AI\" DO=\"0\" DI=\"0\" AO=\"0\" AI=\"4\">" + Channels(4, "1") + "</MODULE></LOC></CI></Root_Node>";
            }
            else
            {
                string tag = Type.Substring(0, 2) == "PU" ? "CPU" : Type.Substring(0, 2);
                string arg = "<NET mode=\"0\" port=\"1\" slot=\"1\" name=\"ETH1\" " + net + " /><NET mode=\"0\" port=\"2\" slot=\"2\" name=\"ETH2\" " + second + " />";
                // Its serial port by its type (RS485), path and parity names, as the programs read and write them.
                if (Type != "CM720") { arg += "<COM mode=\"RS485\" port=\"ttymxc1\" enable=\"1\" slot=\"1\" name=\"COM1\" speed=\"9600\" databits=\"8\" parity=\"None\" stopbits=\"1\" interval=\"10\" timeout=\"1000\" />"; }
                // The extended bus and the backplane bus by the names the programs use: TCP, RS-485.
                if (Type == "CI710") { arg = "<SLAVE_MODE mode=\"TRUBUS_TCP\" /><BACKPLANE_MODE mode=\"TRUBUS_485\" />" + arg; }
                xml = "<CONFIG><" + tag + " " + device + " id=\"" + station + "\" redu_mode=\"0\" redu_status=\"1\" description=\"\"><SYSTEM>"
                    + "<VERSION hw_ver=\"" + HardwareVersion + "\" sw_ver=\"\" sw_date=\"\" /><TIME cur_time=\"\" run_time=\"\" />"
                    + "<ACTIVATION state=\"0\" remain_day=\"30\" /><SN sn_number=\"" + SerialNumber + "\" /></SYSTEM>"
                    + "<ARG>" + arg + "</ARG></" + tag + "></CONFIG>";
                ioXml = "<Root_Node><LOC type=\"2\" name=\"" + Type + "\" interface=\"1\" id=\"1\" count=\"1\" slot=\"0\">"
                    + "<DI type=\"1\" name=\"DI710\" id=\"1\" DI=\"8\" addr_in=\"0\" slot=\"1\">"
                    + string.Concat(Enumerable.Range(1, 8).Select(i => "<channel slot=\"" + i + "\" name=\"CH" + i + "\" mode=\"2\" type=\"0\" />")) + "</DI>"
                    + "</LOC></Root_Node>";
            }
            config = new XmlDocument();
            config.LoadXml(xml);
            io = Encoding.UTF8.GetBytes(ioXml);
        }

        /// <summary>A P500 module's channels, numbered from 0, each with its channel type.</summary>
        static string Channels(int count, string type)
        {
            return string.Concat(Enumerable.Range(0, count).Select(i => "<channel slot=\"" + i + "\" type=\"" + type + "\" />"));
        }

        void Send(JObject answer, IPEndPoint to)
        {
            Send(Encoding.UTF8.GetBytes(answer.ToString(Newtonsoft.Json.Formatting.None)), to);
        }

        void Send(byte[] data, IPEndPoint to)
        {
            socket.Send(data, data.Length, to);
        }

        static string Text(byte[] data, int offset, int length)
        {
            return Encoding.ASCII.GetString(data, offset, length).Split('\0')[0];
        }
    }
}
