// Part of the stand-in devices (see Program.cs): what every device has, its address on the card, its clock and its log.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;

namespace Devices
{
    public abstract class Device
    {
        public readonly string Type, Name, Card, Folder;
        /// <summary>The address the device answers on; a set of its first port's address moves it.</summary>
        public IPAddress Address;
        public IPAddress Mask, Gateway;
        public readonly string SerialNumber;
        public string HardwareVersion = "1.0", SoftwareVersion = "V1.0.0", SoftwareDate = "2024-05-01 10:00:00";
        /// <summary>When it last started (a restart sets it); its clock runs this far from the machine's.</summary>
        protected DateTime Started = DateTime.Now;
        protected TimeSpan ClockOffset;
        protected readonly StringBuilder LogText = new StringBuilder();
        bool addressAdded;

        protected Device(string type, string name, IPAddress address, string card, string folder)
        {
            Type = type; Name = name; Address = address; Card = card; Folder = folder;
            byte[] b = address.GetAddressBytes();
            SerialNumber = type + "-" + (b[2] * 256 + b[3]).ToString("D5");
            // The card's own address in the device's subnet gives the mask; it is the devices' gateway too.
            Mask = IPAddress.Parse("255.255.255.0");
            Gateway = new IPAddress(new byte[] { b[0], b[1], b[2], 1 });
            foreach (Match m in Regex.Matches(Ip("-o -4 addr show dev " + card), @"inet ([0-9.]+)/([0-9]+)"))
            {
                int prefix = int.Parse(m.Groups[2].Value);
                uint mask = prefix == 0 ? 0 : uint.MaxValue << (32 - prefix);
                if (prefix < 32 && (ToUInt(IPAddress.Parse(m.Groups[1].Value)) & mask) == (ToUInt(address) & mask))
                {
                    Mask = FromUInt(mask);
                    Gateway = IPAddress.Parse(m.Groups[1].Value);
                    break;
                }
            }
        }

        public DateTime Clock { get { return DateTime.Now + ClockOffset; } }

        public abstract void Start();

        public void Log(string text)
        {
            string line = Clock.ToString("yyyy-MM-dd HH:mm:ss") + " " + text;
            lock (LogText) { LogText.AppendLine(line); }
            lock (Console.Out) { Console.WriteLine(Name + " (" + Type + "): " + text); }
            Logged(line);
        }

        protected virtual void Logged(string line) { }

        /// <summary>Sets the clock to a time the program sent, in milliseconds since 1970 (UTC).</summary>
        protected void SetClock(long milliseconds)
        {
            DateTime time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(milliseconds).ToLocalTime();
            ClockOffset = time - DateTime.Now;
            Log("clock set to " + time.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>Puts the address on the card (unless it is there) and takes it off the old one that the device put there.</summary>
        protected void TakeAddress(IPAddress address)
        {
            bool present = Regex.IsMatch(Ip("-o -4 addr show dev " + Card), @"inet " + Regex.Escape(address.ToString()) + "/");
            if (!present) { Ip("addr add " + address + "/32 dev " + Card); }
            if (addressAdded && !address.Equals(Address)) { Ip("addr del " + Address + "/32 dev " + Card); }
            addressAdded = !present || (addressAdded && address.Equals(Address));
            Address = address;
        }

        public static string Ip(string arguments)
        {
            var start = new ProcessStartInfo("ip", arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process ip = Process.Start(start))
            {
                string output = ip.StandardOutput.ReadToEnd(), error = ip.StandardError.ReadToEnd();
                ip.WaitForExit();
                if (ip.ExitCode != 0) { throw new InvalidOperationException("ip " + arguments + ": " + error); }
                return output;
            }
        }

        public static uint ToUInt(IPAddress address)
        {
            byte[] b = address.GetAddressBytes();
            return (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
        }

        public static IPAddress FromUInt(uint value)
        {
            return new IPAddress(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
        }

        /// <summary>A firmware archive's version: the quoted value of the first of the keys in one of its files.</summary>
        public static string FirmwareVersion(byte[] archive, params string[] keys)
        {
            try
            {
                using (var tar = new TarInputStream(new GZipInputStream(new MemoryStream(archive)), Encoding.UTF8))
                {
                    for (TarEntry entry = tar.GetNextEntry(); entry != null; entry = tar.GetNextEntry())
                    {
                        if (entry.IsDirectory) { continue; }
                        var text = new MemoryStream();
                        tar.CopyEntryContents(text);
                        foreach (string key in keys)
                        {
                            Match m = Regex.Match(Encoding.UTF8.GetString(text.ToArray()), "(?m)^" + key + "=\"?([^\"\r\n]*)");
                            if (m.Success) { return m.Groups[1].Value; }
                        }
                    }
                }
            }
            catch (Exception) { }
            return null;
        }

        protected static string Hex(byte[] bytes)
        {
            return string.Concat(bytes.Select(b => b.ToString("x2")));
        }
    }
}
