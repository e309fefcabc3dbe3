using System;
using System.IO;
using Host;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor;
using PelmeDor.AddIns;
using PelmeDor.Simulation;
using PelmeDor.UI;
using SYRITIALib;
using TorvoLin;
using Xunit;

namespace Program.Tests.AddIn
{
    /// <summary>
    /// A Simulation resource in the stand-in host: its simulator wraps another family's controller
    /// (the test factory's "TestCPU") as a simulation.
    /// </summary>
    public class SimulationTests : IDisposable
    {
        private readonly HostApplication Application = new HostApplication((window, text) => { }, 1033, true);
        private readonly SytavikAddIn AddIn = new SytavikAddIn();
        private readonly HostProject Project = HostForm.DemoProject();
        private Array Custom = new object[0];

        public SimulationTests()
        {
            AddIn.OnConnection(Application, SyritiaConnectMode.syritiaCmStartup, null, ref Custom);
            new SytavikExplorer();
            AddIn.OnStartupComplete(ref Custom);
            Application.OpenProject(Project);
            string simulationPath = Path.Combine(TAppManager.TApp.GetService<string>("DataPath"), "Simulation");
            Directory.CreateDirectory(simulationPath);
            File.WriteAllText(Path.Combine(simulationPath, "Test.xml"),
                "<Simulators><Simulator Name=\"TestSimulator\" ProcessorType=\"TestCPU\" /></Simulators>");
        }

        [Fact]
        public void ASimulatorOpensTheWrappedControllerAsASimulationAndIsDeleted()
        {
            var configuration = (HostConfiguration)Project.Hardware.Configurations.Item(1);
            Application.AddResource(configuration, "Simulator1", "Simulation");
            JToken p = new JObject();
            p["Configuration"] = "Configuration1";
            p["Resource"] = "Simulator1";
            var simulator = (SimulatorTR)TAppManager.TApp.GetService<ITPManager>("TPManager").Project.GetTR(p).TR;
            ITRManager trManager = simulator.AppSession.GetAppBean("TRManager").GetValue<ITRManager>();

            JToken add = new JObject();
            add["Name"] = "Sim1";
            add["Category"] = "TestSimulator";
            simulator.ServerClient.CreateRequest("/Business/AddSimulator", add).Request();
            var wrapped = (TestInstance)trManager.Current;
            Assert.True(wrapped.Open);
            Assert.True(wrapped.Param.Value<bool>("IsSimulation"));
            Assert.Same(wrapped, simulator.GetDevice());

            JToken stored = null;
            simulator.ServerClient.CreateRequest("/Simulator/Get").Success<JToken>(s => stored = s).Request();
            simulator.ServerClient.CreateRequest("/Business/DeleteSimulator", stored.Value<string>("Id")).Request();
            Assert.Null(trManager.Current);
        }

        public void Dispose()
        {
            Application.CloseProject();
            AddIn.OnBeginShutdown(ref Custom);
        }
    }
}
