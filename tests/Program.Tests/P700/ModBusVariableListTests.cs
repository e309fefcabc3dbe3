using System;
using System.Reflection;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Actuator;
using PelmeDor.P700.Actuator;
using PelmeDor.P700.GUI;
using Xunit;

namespace Program.Tests.P700
{
    /// <summary>
    /// The ModBus variable list of a P700 slave and of a PLC device (064's form, built into 071), saved through
    /// 071's actuators as the form asks for them through the app's event server.
    /// </summary>
    public class ModBusVariableListTests
    {
        [AppService(Names = new[] { "UpdateModbusSlaveVariableActuator" }, Types = new[] { typeof(IUpdateModbusSlaveVariableActuator) })]
        public class SlaveActuator : IUpdateModbusSlaveVariableActuator
        {
            public static JToken Saved;
            public void UpdateVariableList(JToken param) => Saved = param;
        }

        [AppService(Names = new[] { "UpdateModbusPLCVariableActuator" }, Types = new[] { typeof(IUpdateModbusPLCVariableActuator) })]
        public class PLCActuator : IUpdateModbusPLCVariableActuator
        {
            public static JToken Saved;
            public void UpdateVariableList(JToken param) => Saved = param;
        }

        private class Scanner : BaseAppScanner
        {
            public override IApplicationFactory Scan()
            {
                var reptile = new BaseAppFactoryReptile();
                foreach (Type type in new[] { typeof(UpdateModbusSlaveVariableListActuateController), typeof(UpdateModbusPLCVariableListActuateController),
                    typeof(SlaveActuator), typeof(PLCActuator) })
                    ScanType(type, reptile);
                return new BaseApplicationFactory(reptile);
            }
        }

        [Fact]
        public void TheSlavesAndThePLCDevicesListsSaveThroughTheirOwnActuators()
        {
            FieldInfo save = typeof(PelmeDor.P500.GUI.ModBusSlaveVariableListPageForm).GetField("UpdateVariableListUri", BindingFlags.NonPublic | BindingFlags.Instance);
            using (IApplicationFactory factory = new Scanner().Scan())
            using (var slaveForm = new PelmeDor.P500.GUI.ModBusSlaveVariableListPageForm())
            using (var plcForm = new ModBusPLCVariableListPageForm())
            {
                var session = factory.GenerateApplication().AppSession.GetAppBean(typeof(IServerSession).FullName).GetValue<IServerSession>();
                IEventServerClient client = new BaseConcurrentEventServerClient(session);
                Exception error = null;
                client.CreateRequest((string)save.GetValue(slaveForm), new JObject { ["ParentId"] = "S1" }).Error(e => error = e).Request();
                client.CreateRequest((string)save.GetValue(plcForm), new JObject { ["ParentId"] = "P1" }).Error(e => error = e).Request();
                Assert.Null(error);
                Assert.Equal("S1", (string)SlaveActuator.Saved["ParentId"]);
                Assert.Equal("P1", (string)PLCActuator.Saved["ParentId"]);
            }
        }
    }
}
