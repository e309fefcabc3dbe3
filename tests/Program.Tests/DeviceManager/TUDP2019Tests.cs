using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using ValriNia.Instance.GUI;
using Xunit;

namespace Program.Tests.DeviceManager
{
    /// <summary>Stand-in P500 and P700 devices, then the UDP device manager started as ValriNia.exe starts it.</summary>
    public sealed class UdpDeviceManager : IDisposable
    {
        public readonly StandInDevice Devices = new StandInDevice("PU510:press-1", "CI510:io-1", "CM710:gate-1");
        DeviceManagerStart start;

        /// <summary>Started by the first test that asks, so after the toolkit has let go of an earlier start's app.</summary>
        public DeviceManagerStart Start { get { return start ?? (start = new DeviceManagerStart(DeviceManagerStart.Udp)); } }

        public void Dispose()
        {
            // The next class may start the device manager again.
            start?.Close();
            Devices.Dispose();
        }
    }

    /// <summary>The TUDP2019 plug-in's jobs from the main window: the scan at start lists the devices as their
    /// families' plug-ins (073, 063) format them, the type filter, the time synchronisation.</summary>
    [Collection("Windows Forms")]
    public class TUDP2019Tests : IClassFixture<UdpDeviceManager>
    {
        readonly UdpDeviceManager F;

        public TUDP2019Tests(UdpDeviceManager fixture) { F = fixture; }

        [Fact]
        public void TheScanAtStartListsTheDevicesAsTheirFamiliesFormatThem()
        {
            var listed = new[] { "press-1", "io-1", "gate-1" }.Select(F.Start.Device).ToArray();
            Assert.Equal(new[] { "P500", "P500", "P700" }, listed.Select(d => d.Value<string>("ProductFamily")));
            Assert.Equal(new[] { "PU510", "CI510", "CM710" }, listed.Select(d => d.Value<string>("DeviceType")));
            Assert.Equal(F.Devices.Addresses, listed.Select(d => d.Value<string>("IPAddress")));
            Assert.All(listed, d => Assert.Equal(F.Devices.Card, d.Value<string>("NetworkCardId")));
            // A device without redundancy is listed as a host, not a standby.
            Assert.True(listed[2].Value<bool>("IsHost"));
        }

        /// <summary>Every device type starts checked (shown); unchecking one and closing the menu hides that type.</summary>
        [Fact]
        public void DeviceTypeFilterHidesTheUncheckedType()
        {
            F.Start.Device("press-1");
            TDTFilterButton filter = F.Start.Invoke(() => F.Start.Toolbar.Items.OfType<TDTFilterButton>().Single());
            Func<string, ToolStripMenuItem> item = type => F.Start.Invoke(() => filter.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == type));
            Action<string> toggle = type => F.Start.Invoke(() => { filter.ShowDropDown(); item(type).PerformClick(); filter.HideDropDown(); return 0; });
            Assert.True(F.Start.Invoke(() => item("PU510").Checked));
            toggle("PU510");
            try
            {
                Assert.Equal(new[] { "CI510", "CM710" }, F.Start.Listed().Select(d => d.Value<string>("DeviceType")).OrderBy(t => t));
            }
            finally { toggle("PU510"); }
            Assert.Contains("PU510", F.Start.Listed().Select(d => d.Value<string>("DeviceType")));
        }

        [Fact]
        public void TimeSyncButtonSetsTheDevicesClocks()
        {
            F.Start.Device("press-1");
            while (F.Devices.Lines.TryTake(out string earlier)) { }
            F.Start.Invoke(() => { F.Start.Toolbar.Items.OfType<TNTPButton>().Single().PerformClick(); return 0; });
            foreach (string device in new[] { "press-1", "io-1", "gate-1" })
            {
                string line = F.Devices.WaitFor(device + " ");
                Assert.Contains("clock set to ", line);
                DateTime set = DateTime.Parse(line.Substring(line.IndexOf("clock set to ") + 13));
                Assert.InRange((DateTime.Now - set).TotalSeconds, -5, 60);
            }
        }

        /// <summary>The time synchronisation's task ends after its 5 s and closes the sockets it opened on the card.</summary>
        [Fact]
        public void TimeSyncClosesItsSocketsWhenItsTaskEnds()
        {
            F.Start.Device("press-1");
            Func<int[]> ports = () => IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners()
                .Where(listener => listener.Address.ToString() == F.Devices.Subnet + ".254").Select(listener => listener.Port).ToArray();
            int[] before = ports();
            while (F.Devices.Lines.TryTake(out string earlier)) { }
            F.Start.Invoke(() => { F.Start.Toolbar.Items.OfType<TNTPButton>().Single().PerformClick(); return 0; });
            Assert.NotNull(F.Devices.WaitFor("clock set to "));
            int[] opened = ports().Except(before).ToArray();
            Assert.NotEmpty(opened);
            for (int i = 0; i < 100 && ports().Intersect(opened).Any(); i++) { Thread.Sleep(100); }
            Assert.Empty(ports().Intersect(opened));
        }
    }
}
