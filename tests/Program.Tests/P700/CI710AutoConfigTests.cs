using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Remoter;
using Xunit;

namespace Program.Tests.P700
{
    /// <summary>
    /// A CI710 slave's auto-configure, as its tree node asks for it through the app's event server.
    /// </summary>
    public class CI710AutoConfigTests
    {
        [AppService(Names = new[] { "CI710ChannelGroupRemoter" }, Types = new[] { typeof(ICI710ChannelGroupRemoter) })]
        public class Remoter : ICI710ChannelGroupRemoter
        {
            public static JToken Asked;
            public void GetModuleList(JToken param) => Asked = param;
        }

        private class Scanner : BaseAppScanner
        {
            public override IApplicationFactory Scan()
            {
                var reptile = new BaseAppFactoryReptile();
                foreach (Type type in new[] { typeof(CI710ChannelGroupRemoteController), typeof(Remoter) })
                    ScanType(type, reptile);
                return new BaseApplicationFactory(reptile);
            }
        }

        [Fact]
        public void AutoConfigureReachesTheCI710Remoter()
        {
            using (IApplicationFactory factory = new Scanner().Scan())
            {
                var session = factory.GenerateApplication().AppSession.GetAppBean(typeof(IServerSession).FullName).GetValue<IServerSession>();
                IEventServerClient client = new BaseConcurrentEventServerClient(session);
                Exception error = null;
                client.CreateRequest("/Remote/Slave/CI710/ChannelGroup/GetModuleList", new JObject { ["DeviceId"] = "S1" }).Error(e => error = e).Request();
                Assert.Null(error);
                Assert.Equal("S1", (string)Remoter.Asked["DeviceId"]);
            }
        }
    }
}
