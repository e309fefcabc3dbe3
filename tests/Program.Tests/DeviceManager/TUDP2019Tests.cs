using System;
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
            using (var device = new StandInDevice("CM710:gateway-3"))
            {
                var formatter = new RecordingTDDFactory();
                RunWithPlugin(app => app.GetService<ITDDFactoryManager>("TDDFactoryManager").AddFactory(formatter),
                    session => session.GetAppBean("TDS").GetValue<ITDS>().Startup(CardParam(device)));

                Assert.True(formatter.Formatted.TryTake(out JToken found, 10000));
                Assert.Equal("gateway-3", (string)found["Name"]);
                Assert.Equal("CM710", (string)found["DeviceType"]);
                Assert.StartsWith("CM710-", (string)found["SerialNumber"]);
            }
        }

        [Fact]
        public void TimeSyncSendsTheSetTimeRequestOnTheCard()
        {
            using (var device = new StandInDevice("PU510:press-1"))
            {
                RunWithPlugin(app => { }, session => session.GetAppBean("TNTP").GetValue<ITNTP>().Startup(CardParam(device)));

                string line = device.WaitFor("clock set to ");
                DateTime set = DateTime.Parse(line.Substring(line.IndexOf("clock set to ") + 13));
                Assert.InRange((DateTime.Now - set).TotalSeconds, -5, 60);
            }
        }

        private static JToken CardParam(StandInDevice device)
        {
            JObject param = new JObject();
            param["ScanType"] = "Network";
            param["ScanInterface"] = device.Card;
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
