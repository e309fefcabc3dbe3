using System;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600;
using PelmeDor.Simulation;
using Xunit;

namespace Program.Tests.AddIn
{
    /// <summary>
    /// A Simulation resource in the stand-in host: its simulator, chosen from the shipped Simulation\P600.xml, wraps
    /// the P600 plug-in's controller as a simulation.
    /// </summary>
    public class SimulationTests : IDisposable
    {
        private readonly AddInHost Host = new AddInHost("Simulation");

        [Fact]
        public void ASimulatorOpensTheWrappedControllerAsASimulationAndIsDeleted()
        {
            var simulator = (SimulatorTR)Host.TR;
            ITRManager trManager = Host.Bean<ITRManager>("TRManager");

            simulator.ServerClient.CreateRequest("/Business/AddSimulator", new JObject { ["Name"] = "Sim1", ["Category"] = "P600Simulator" }).Request();
            var wrapped = (P600TR)trManager.Current;
            Assert.NotNull(wrapped.Application);
            Assert.True(wrapped.AppSession.GetAppBean("IsSimulation").GetValue<bool>());
            // The host's compile reaches the wrapped controller's device.
            AddInHost.Request(wrapped.ServerClient, "/Business/CPU/AddDeviceByName", "PU620");
            Assert.Same(wrapped.GetDevice(), simulator.GetDevice());

            JToken stored = (JToken)Host.Request("/Simulator/Get");
            simulator.ServerClient.CreateRequest("/Business/DeleteSimulator", stored.Value<string>("Id")).Request();
            Assert.Null(trManager.Current);
            Assert.Null(wrapped.Application);
        }

        public void Dispose()
        {
            Host.Dispose();
        }
    }
}
