// Stand-in for the controllers that the device managers and the add-in's scans talk to, which can't be had: the P500
// (PU510, CI510) and P700 (PU710, CI710, CM710, CM720) devices, which answer TUDP2019 (UDP JSON on port 1024, files in
// binary chunks), and the P600 devices (PU620, CI610, PU730), which answer TDCP frames (EtherType 0x5448), SNMP v1/v2c on UDP
// port 161 and SFTP (Debian's sshd). Started on a card inside a network namespace, it answers as the devices named on
// its command line; every answer is computed from the device's own state, which the program's sets change.
//
//   Devices.exe CARD [--files DIR] TYPE:NAME@ADDRESS ...
//
// Each device takes its address on the card (which needs an address of its own in the same subnet, for the route back).
// The files a device is sent (firmware, configuration, IO configuration) and its log are kept in DIR/NAME (by default
// /run/devices-<process id>/NAME). It prints one line for each thing a device does.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;

namespace Devices
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string card = null, files = "/run/devices-" + Process.GetCurrentProcess().Id;
            var specs = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--files" && i + 1 < args.Length) { files = args[++i]; }
                else if (card == null) { card = args[i]; }
                else { specs.Add(args[i]); }
            }
            if (card == null || specs.Count == 0)
            {
                Console.Error.WriteLine("usage: Devices.exe CARD [--files DIR] TYPE:NAME@ADDRESS ...  (types: "
                    + string.Join(" ", TudpDevice.Types.Concat(DcpDevice.Types)) + ")");
                return 2;
            }
            if (!Directory.Exists("/sys/class/net/" + card))
            {
                Console.Error.WriteLine("no card " + card + " here: start the devices inside the network namespace that holds it");
                return 2;
            }
            var devices = new List<Device>();
            foreach (string spec in specs)
            {
                Match m = Regex.Match(spec, @"^([A-Z0-9]+):([^@/]+)@([0-9.]+)$");
                IPAddress address;
                if (!m.Success || !IPAddress.TryParse(m.Groups[3].Value, out address))
                {
                    Console.Error.WriteLine("not TYPE:NAME@ADDRESS: " + spec);
                    return 2;
                }
                string type = m.Groups[1].Value, name = m.Groups[2].Value, folder = Path.Combine(files, name);
                if (TudpDevice.Types.Contains(type)) { devices.Add(new TudpDevice(type, name, address, card, folder)); }
                else if (DcpDevice.Types.Contains(type)) { devices.Add(new DcpDevice(type, name, address, card, folder)); }
                else
                {
                    Console.Error.WriteLine("unknown device type " + type);
                    return 2;
                }
            }
            foreach (Device device in devices) { device.Start(); }
            TudpDevice.ListenForBroadcasts(devices.OfType<TudpDevice>().ToList());
            DcpDevice.ListenForFrames(card, devices.OfType<DcpDevice>().ToList());
            Console.WriteLine("ready: " + devices.Count + " devices on " + card + ", their files in " + files);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
