using System.Reflection;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using ValriNia;
using ValriNia.Protocol.TUDP2019;
using Xunit;

namespace Program.Tests.DeviceManager
{
    /// <summary>
    /// The TUDP2019 plug-in started as the plug-in manager starts it, scanning and setting the time
    /// through the stand-in device's card.
    /// </summary>
    [Collection("Windows Forms")]
    public class TUDP2019Tests
    {
        [Fact]
        public void ScanHandsTheDevicesAnswerToTheDeviceFormatters()
        {
            using (var device = new StandInDevice())
            {
                var formatter = new RecordingTDDFactory();
                RunWithPlugin(app => app.GetService<ITDDFactoryManager>("TDDFactoryManager").AddFactory(formatter),
                    session => session.GetAppBean("TDS").GetValue<ITDS>().Startup(CardParam()));

                Assert.True(formatter.Formatted.TryTake(out JToken found, 10000));
                Assert.Equal("sytavik.event.property.scan", (string)device.Requests.Take()["method"]);
                Assert.Equal("Stand-in CM710", (string)found["Name"]);
                Assert.Equal("CM710", (string)found["DeviceType"]);
                Assert.Equal("3", (string)found["SlaveId"]);
                Assert.Equal("SN0001", (string)found["SerialNumber"]);
            }
        }

        [Fact]
        public void ScanDropsAnAnswerToAnotherRequest()
        {
            using (var device = new StandInDevice())
            {
                device.AnswerId = "1";
                var formatter = new RecordingTDDFactory();
                RunWithPlugin(app => app.GetService<ITDDFactoryManager>("TDDFactoryManager").AddFactory(formatter),
                    session => session.GetAppBean("TDS").GetValue<ITDS>().Startup(CardParam()));

                Assert.True(device.Requests.TryTake(out JObject request, 10000));
                Assert.False(formatter.Formatted.TryTake(out JToken found, 3000));
            }
        }

        [Fact]
        public void TimeSyncSendsTheSetTimeRequestOnTheCard()
        {
            using (var device = new StandInDevice())
            {
                RunWithPlugin(app => { }, session => session.GetAppBean("TNTP").GetValue<ITNTP>().Startup(CardParam()));

                Assert.True(device.Requests.TryTake(out JObject request, 10000));
                Assert.Equal("sytavik.event.set.time", (string)request["method"]);
                Assert.False(string.IsNullOrEmpty((string)request["time"]));
            }
        }

        private static JToken CardParam()
        {
            JObject param = new JObject();
            param["ScanType"] = "Network";
            param["ScanInterface"] = StandInDevice.Card;
            return param;
        }

        private static void RunWithPlugin(System.Action<ValriNia.ITApp> prepare, System.Action<IAppSession> act)
        {
            ValriNia.ITApp app = new TAppFactoryImpl().Generate();
            var plugin = new PluginImpl();
            try
            {
                TorvoLin.TAppManager.Startup(app);
                plugin.Startup();
                prepare(app);
                var pluginApp = (IApplication)typeof(PluginImpl).GetField("App", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plugin);
                act(pluginApp.AppSession);
            }
            finally
            {
                plugin.Dispose();
                TorvoLin.TAppManager.Shutdown();
            }
        }
    }
}
