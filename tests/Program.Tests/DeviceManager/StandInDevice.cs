using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace Program.Tests.DeviceManager
{
    /// <summary>
    /// Starts the stand-in devices program (stubs/Devices, deployed to out/Devices) with the devices given
    /// ("TYPE:NAME") at the far end of a veth pair: the near end, <see cref="Card"/>, is this test process's card, with
    /// an address and a route through the far end (the card lists keep only cards with a gateway); the far end lies in a
    /// network namespace made here, so nothing reaches the machine's own card. Needs root and the ip command.
    /// </summary>
    public sealed class StandInDevice : IDisposable
    {
        static int count;
        public readonly string Card, Namespace, Files, Subnet;
        /// <summary>The devices' addresses, in the order they were given.</summary>
        public readonly string[] Addresses;
        /// <summary>What the devices print they do, one line each.</summary>
        public readonly BlockingCollection<string> Lines = new BlockingCollection<string>();
        readonly Process program;

        public StandInDevice(params string[] devices)
        {
            int n = Interlocked.Increment(ref count);
            Card = "sid" + n;
            Namespace = "sid-" + Process.GetCurrentProcess().Id + "-" + n;
            Subnet = "10.9." + n;
            Files = "/run/" + Namespace;
            Addresses = devices.Select((d, i) => Subnet + "." + (11 + i)).ToArray();
            Ip("netns add " + Namespace);
            Ip("link add " + Card + " type veth peer name dev0 netns " + Namespace);
            Ip("addr add " + Subnet + ".254/24 dev " + Card);
            Ip("link set " + Card + " up");
            Ip("route add 10.200." + n + ".0/24 via " + Subnet + ".1 dev " + Card);
            Ip("-n " + Namespace + " addr add " + Subnet + ".1/24 dev dev0");
            Ip("-n " + Namespace + " link set dev0 up");
            Ip("-n " + Namespace + " link set lo up");
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../out/Devices/Devices.exe"));
            string arguments = "netns exec " + Namespace + " mono " + exe + " dev0 --files " + Files + " "
                + string.Join(" ", devices.Select((d, i) => d + "@" + Addresses[i]));
            program = Process.Start(new ProcessStartInfo("ip", arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            program.OutputDataReceived += (sender, e) => { if (e.Data != null) { Lines.Add(e.Data); } };
            program.ErrorDataReceived += (sender, e) => { if (e.Data != null) { Lines.Add(e.Data); } };
            program.BeginOutputReadLine();
            program.BeginErrorReadLine();
            if (WaitFor("ready", 20000) == null)
            {
                Dispose();
                throw new InvalidOperationException("the stand-in devices did not start: " + string.Join("\n", Lines));
            }
        }

        /// <summary>The device's folder: the files it was sent, its log.</summary>
        public string Folder(string name) { return Path.Combine(Files, name); }

        /// <summary>The next line that holds the text, within the time; null when none came.</summary>
        public string WaitFor(string text, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            string line;
            while (Lines.TryTake(out line, Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds)))
            {
                if (line.Contains(text)) { return line; }
            }
            return null;
        }

        public void Dispose()
        {
            // The devices' sshd end with the program.
            try { if (!program.HasExited) { program.Kill(); program.WaitForExit(5000); } }
            catch (InvalidOperationException) { }
            Ip("link del " + Card, false);
            Ip("netns del " + Namespace, false);
            if (Directory.Exists(Files)) { Directory.Delete(Files, true); }
        }

        static void Ip(string arguments, bool check = true)
        {
            using (var ip = Process.Start(new ProcessStartInfo("ip", arguments) { UseShellExecute = false, RedirectStandardError = true }))
            {
                string error = ip.StandardError.ReadToEnd();
                ip.WaitForExit();
                if (check && ip.ExitCode != 0) { throw new InvalidOperationException("ip " + arguments + ": " + error); }
            }
        }
    }
}
