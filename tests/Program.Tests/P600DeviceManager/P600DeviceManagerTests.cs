using System;
using System.Linq;
using System.Threading;
using Lextm.SharpSnmpLib;
using Newtonsoft.Json.Linq;
using Program.Tests.DCP;
using Xunit;

namespace Program.Tests.P600DeviceManager
{
    /// <summary>
    /// The P600 jobs of the DCP device manager through the plug-in's routes, against a stand-in
    /// device (TDCP frames and an SNMP agent) on a veth pair in a namespace of the test's own.
    /// </summary>
    [Collection("Windows Forms")]
    public class P600DeviceManagerTests : IClassFixture<P600Fixture>
    {
        readonly P600Fixture dm;

        public P600DeviceManagerTests(P600Fixture fixture) { dm = fixture; }

        static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 50 && !done(); i++) { Thread.Sleep(100); }
        }

        [NetnsFact]
        public void ScanListsTheDeviceWithItsAddressNameAndType()
        {
            using (var device = new P600StandInDevice())
            {
                JToken found = dm.Scan(device);
                Assert.NotNull(found);
                Assert.Equal("198.51.100.2", found.Value<string>("IPAddress"));
                Assert.Equal("press-left", found.Value<string>("Name"));
                Assert.Equal("PU620", found.Value<string>("DeviceType"));
                Assert.Equal("TDCP2024", found.Value<string>("ScanProtocol"));
            }
        }

        [NetnsFact]
        public void BlinkReachesTheScannedDevice()
        {
            using (var device = new P600StandInDevice())
            {
                JToken found = dm.Scan(device);
                dm.Request("/Remoter/TDCP/Blink", new JObject { ["NetworkCardId"] = found["NetworkCardId"], ["MACAddress"] = found["MACAddress"] });
                WaitFor(() => { lock (device.TDCP.Blinks) { return device.TDCP.Blinks.Count > 0; } });
                Assert.Single(device.TDCP.Blinks);
            }
        }

        [NetnsFact]
        public void SetIPChangesTheDeviceAddressAndABadMaskIsRefused()
        {
            using (var device = new P600StandInDevice())
            {
                JToken found = dm.Scan(device);
                JObject param(string ip, string mask) => new JObject
                {
                    ["NetworkCardId"] = found["NetworkCardId"], ["MACAddress"] = found["MACAddress"],
                    ["IPAddress"] = ip, ["SubNetMask"] = mask, ["Gateway"] = "198.51.100.1",
                };
                dm.Request("/Remoter/TDCP/UpdateIPAddress", param("198.51.100.6", "255.0.255.0"));
                Thread.Sleep(1000);
                Assert.Equal("198.51.100.2", device.TDCP.IP.ToString());
                dm.Request("/Remoter/TDCP/UpdateIPAddress", param("198.51.100.6", "255.255.255.0"));
                WaitFor(() => device.TDCP.IP.ToString() == "198.51.100.6");
                Assert.Equal("198.51.100.6", device.TDCP.IP.ToString());
                Assert.Equal("255.255.255.0", device.TDCP.Mask.ToString());
            }
        }

        [NetnsFact]
        public void DetailTabReadsTheDeviceOverSnmpAndDecodesAPunycodeName()
        {
            using (var device = new P600StandInDevice())
            {
                device.Put("1.3.6.1.4.1.99619.2.1.1", new OctetString("xn--press-gauche-feb"));
                device.Put("1.3.6.1.4.1.99619.2.1.2", new OctetString("PU620\n"));
                device.Put("1.3.6.1.4.1.99619.2.1.4", new OctetString("V1.2.3\n"));
                device.Put("1.3.6.1.4.1.99619.2.1.6", new OctetString("PU620-0042"));
                device.Put("1.3.6.1.4.1.99619.2.1.7", new TimeTicks(123456));
                var detail = (JToken)dm.Request("/Remoter/PU620/GetDeviceDetail", device.Address);
                Assert.Equal("pressé-gauche", detail.Value<string>("DeviceName"));
                Assert.Equal("PU620", detail.Value<string>("DeviceType"));
                Assert.Equal("V1.2.3", detail.Value<string>("SoftwareVersion"));
                Assert.Equal("PU620-0042", detail.Value<string>("SerialNumber"));
            }
        }

        [NetnsFact]
        public void EthernetTabReadsBothPortsOfTheDevice()
        {
            using (var device = new P600StandInDevice())
            {
                foreach (string port in new[] { "2", "3" })
                {
                    string oid = "1.3.6.1.4.1.99619.2.2." + port;
                    device.Put(oid + ".1", new OctetString("eth" + port));
                    device.Put(oid + ".7", new OctetString("02:54:48:00:00:0" + port));
                    device.Put(oid + ".9", new OctetString(new byte[] { 198, 51, 100, byte.Parse(port), 255, 255, 255, 252, 198, 51, 100, 1 }));
                }
                var ports = (JToken)dm.Request("/Remoter/PU620/GetETHList", new JObject { ["IPAddress"] = device.Address, ["MACAddress"] = device.TDCP.MacText });
                Assert.Equal("eth2", ports["ETH1"].Value<string>("Name"));
                Assert.Equal("198.51.100.2", ports["ETH1"].Value<string>("IPAddress"));
                Assert.Equal("02:54:48:00:00:03", ports["ETH2"].Value<string>("MACAddress"));
                Assert.Equal("255.255.255.252", ports["ETH2"].Value<string>("SubNetMask"));
            }
        }

        [NetnsFact]
        public void RenameSendsTheNameAsPunycode()
        {
            using (var device = new P600StandInDevice())
            {
                string earlier;
                while (dm.Messages.TryTake(out earlier)) { }
                dm.Request("/Remoter/PU620/UpdateDeviceName", new JObject { ["IPAddress"] = device.Address, ["DeviceName"] = "pressé-gauche" });
                Assert.Equal("${P600.MessageType.Info}|${P600.Remoter.UpdateDeviceName.Succeed}", dm.NextMessage());
                Assert.StartsWith("xn--press-gauche-feb", device.Get("1.3.6.1.4.1.99619.2.1.1").ToString());
            }
        }

        [NetnsFact]
        public void TimeSyncSetsTheDeviceClockToNow()
        {
            using (var device = new P600StandInDevice())
            {
                long stamp = Convert.ToInt64(dm.Request("/Remoter/TSNMP/NTP/PU620/Startup", device.Address));
                var set = (TimeTicks)device.Get("1.3.6.1.4.1.99619.2.1.8");
                double now = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
                Assert.InRange((double)set.ToUInt32(), now - 60, now + 1);
                Assert.NotEqual(0, stamp);
            }
        }

        [NetnsFact]
        public void RestartAndResetEachSetTheirCommand()
        {
            using (var device = new P600StandInDevice())
            {
                dm.Request("/Remoter/TSNMP/PU620/RestartDevice", device.Address);
                dm.Request("/Remoter/TSNMP/PU620/ResetDevice", device.Address);
                Assert.Equal(new[] { "1.3.6.1.4.1.99619.2.6.4", "1.3.6.1.4.1.99619.2.6.5" }, device.Sets.Select(s => s.Item2.Id.ToString()).ToArray());
                Assert.Equal(1, ((Integer32)device.Get("1.3.6.1.4.1.99619.2.6.4")).ToInt32());
            }
        }
    
        [NetnsFact]
        public void ActivationSendsTheCodeAndReadsTheStatusBack()
        {
            using (var device = new P600StandInDevice())
            {
                device.Put("1.3.6.1.4.1.99619.2.6.6.1", new OctetString("Activate"));
                device.Put("1.3.6.1.4.1.99619.2.6.6.2", new Integer32(1000));
                device.Put("1.3.6.1.4.1.99619.2.6.6.3", new Integer32(2000));
                device.Put("1.3.6.1.4.1.99619.2.6.6.4", new Integer32(1000));
                device.Put("1.3.6.1.4.1.99619.2.6.6.5", new OctetString(""));
                var status = (JToken)dm.Request("/Remoter/Device/PU620/Activate", new JObject { ["IPAddress"] = device.Address, ["Code"] = "ABCD-1234" });
                Assert.Equal("ABCD-1234", device.Get("1.3.6.1.4.1.99619.2.6.6.5").ToString());
                Assert.Equal("ABCD-1234", status.Value<string>("Code"));
                Assert.Equal("Activate", status.Value<string>("Status"));
            }
        }

        static string TarGz(string dir, string name, string info)
        {
            string root = System.IO.Path.Combine(dir, "content");
            if (info != null)
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(root, "system_update", "image"));
                System.IO.File.WriteAllText(System.IO.Path.Combine(root, "system_update", "image", "upgrade_package_info"), info);
            }
            else { System.IO.Directory.CreateDirectory(System.IO.Path.Combine(root, "other")); }
            string file = System.IO.Path.Combine(dir, name);
            var tar = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("tar", "czf " + file + " -C " + root + " .") { UseShellExecute = false });
            tar.WaitForExit();
            return file;
        }

        [Fact]
        public void FirmwareFileGivesItsVersionsAndAFileWithoutPackageInfoNone()
        {
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "p600fw" + Guid.NewGuid().ToString("N"));
            try
            {
                string good = TarGz(System.IO.Path.Combine(dir, "a"), "PU730_V2.0.0.tar.gz", "hardware_version=\"{HW-B,HW-C}\"\nsoftware_version=\"V2.0.0\"\n");
                var file = (JToken)dm.Request("/Actuator/Upgrade/PU730/GetFile", good);
                Assert.Equal("HW-B;HW-C", file.Value<string>("HardwareVersion"));
                Assert.Equal("V2.0.0", file.Value<string>("SoftwareVersion"));
                Assert.Equal(good, file.Value<string>("FilePath"));
                string bad = TarGz(System.IO.Path.Combine(dir, "b"), "PU730_V2.0.1.tar.gz", null);
                Assert.Null(dm.Request("/Actuator/Upgrade/PU730/GetFile", bad));
            }
            finally { System.IO.Directory.Delete(dir, true); }
        }
    
        [NetnsFact]
        public void FirmwareUpgradeUploadsOverSftpAndSetsThePathAndWithoutAnEndpointEndsInAnError()
        {
            using (var device = new P600StandInDevice())
            {
                string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "p600fw" + Guid.NewGuid().ToString("N"));
                try
                {
                    string file = TarGz(dir, "PU620_V2.0.0.tar.gz", "hardware_version=\"{HW-B}\"\nsoftware_version=\"V2.0.0\"\n");
                    var param = new JObject { ["IPAddress"] = device.Address, ["FilePath"] = file };
                    string earlier;
                    while (dm.Messages.TryTake(out earlier)) { }
                    dm.Request("/Remoter/PU620/UpgradeFirmware", param);
                    Assert.StartsWith("${Common.MessageType.Error}|", dm.NextMessage());
                    device.StartSftp();
                    Thread.Sleep(1000);
                    dm.Request("/Remoter/PU620/UpgradeFirmware", param);
                    Assert.StartsWith("${P600.MessageType.Info}|", dm.NextMessage());
                    Assert.Equal("/sytavik/system_update/PU620_V2.0.0.tar.gz", device.Get("1.3.6.1.4.1.99619.2.6.3").ToString());
                    Assert.Equal(System.IO.File.ReadAllBytes(file), System.IO.File.ReadAllBytes(device.SftpRoot + "/sytavik/system_update/PU620_V2.0.0.tar.gz"));
                }
                finally { System.IO.Directory.Delete(dir, true); }
            }
        }

        [NetnsFact]
        public void BatchUpgradeUploadsTheFileToEachListedDevice()
        {
            using (var device = new P600StandInDevice())
            {
                device.StartSftp();
                string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "p600fw" + Guid.NewGuid().ToString("N"));
                try
                {
                    string file = TarGz(dir, "PU620_V2.1.0.tar.gz", "hardware_version=\"{HW-B}\"\nsoftware_version=\"V2.1.0\"\n");
                    var listed = new JObject { ["IPAddress"] = device.Address, ["Name"] = "press-left", ["DeviceType"] = "PU620", ["HardwareVersion"] = "HW-B" };
                    dm.Request("/Remoter/PU620/BetchUpgradeFirmware", new JObject { ["FilePath"] = file, ["DeviceList"] = new JArray(listed) });
                    WaitFor(() => device.Get("1.3.6.1.4.1.99619.2.6.3") != null);
                    Assert.Equal("/sytavik/system_update/PU620_V2.1.0.tar.gz", device.Get("1.3.6.1.4.1.99619.2.6.3").ToString());
                    Assert.Equal(new System.IO.FileInfo(file).Length, new System.IO.FileInfo(device.SftpRoot + "/sytavik/system_update/PU620_V2.1.0.tar.gz").Length);
                }
                finally { System.IO.Directory.Delete(dir, true); }
            }
        }

        [NetnsFact]
        public void ReadingTheLogCopiesTheDeviceLogFolderOverSftp()
        {
            using (var device = new P600StandInDevice())
            {
                device.StartSftp();
                device.Put("1.3.6.1.4.1.99619.2.6.2", new OctetString("/sytavik/log"));
                System.IO.Directory.CreateDirectory(device.SftpRoot + "/sytavik/log/runtime");
                System.IO.File.WriteAllText(device.SftpRoot + "/sytavik/log/runtime/cycle.log", "cycle 10ms ok\n");
                string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "p600log" + Guid.NewGuid().ToString("N"));
                System.IO.Directory.CreateDirectory(dir);
                try
                {
                    dm.Request("/Remoter/PU620/GetDeviceLog", new JObject { ["IPAddress"] = device.Address, ["DirectoryPath"] = dir });
                    string copy = System.IO.Path.Combine(dir, "runtime", "cycle.log");
                    // The copy is readable once the download has closed it.
                    WaitFor(() => { try { return System.IO.File.ReadAllText(copy) == "cycle 10ms ok\n"; } catch (System.IO.IOException) { return false; } });
                    Assert.Equal("cycle 10ms ok\n", System.IO.File.ReadAllText(copy));
                }
                finally { System.IO.Directory.Delete(dir, true); }
            }
        }
    }
}
