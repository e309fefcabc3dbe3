using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using Newtonsoft.Json.Linq;
using PelmeDor;
using PelmeDor.AddIns;
using PelmeDor.UI;
using SYRITIALib;
using TorvoLin;
using Xunit;

namespace Program.Tests.AddIn
{
    /// <summary>
    /// The add-in in the stand-in host's Application, started as the host starts it: OnConnection,
    /// the control, OnStartupComplete, the project opened.
    /// </summary>
    public class AddInTests : IDisposable
    {
        private readonly List<string> Output = new List<string>();
        private readonly HostApplication Application;
        private readonly SytavikAddIn AddIn = new SytavikAddIn();
        private readonly SytavikExplorer Explorer;
        private readonly HostProject Project = HostForm.DemoProject();
        private readonly HostConfiguration Configuration;
        private Array Custom = new object[0];
        private bool ShutDown;

        public AddInTests()
        {
            Application = new HostApplication((window, text) => Output.Add(window + ": " + text), 1033, true);
            Configuration = (HostConfiguration)Project.Hardware.Configurations.Item(1);
            ((HostResource)Configuration.Resources.Item("Resource1")).ProcessorType = "TestCPU";
            AddIn.OnConnection(Application, SyritiaConnectMode.syritiaCmStartup, null, ref Custom);
            Explorer = new SytavikExplorer();
            AddIn.OnStartupComplete(ref Custom);
            Application.OpenProject(Project);
        }

        private ITP TP => TAppManager.TApp.GetService<ITPManager>("TPManager").Project;

        private ITRAgent Agent(string resource)
        {
            JToken p = new JObject();
            p["Configuration"] = "Configuration1";
            p["Resource"] = resource;
            return TP.GetTR(p);
        }

        [Fact]
        public void ConnectsAndShowsItsExplorer()
        {
            IMULTIPROGBridge bridge = TAppManager.TApp.GetService<IMULTIPROGBridge>("MULTIPROG");
            Assert.Equal("en-US", bridge.Language);
            Assert.Equal("en-US", System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
            Assert.True(bridge.IsExpress);
            Assert.Same(TP.GetExplorer(), Explorer.Controls.Cast<System.Windows.Forms.Control>().Single());
        }

        [Fact]
        public void OpeningBuildsOneAgentPerResourceWithAFactory()
        {
            ITRAgent agent = TP.Single();
            Assert.Equal("Resource1", agent.Resource);
            Assert.True(((TestInstance)agent.TR).Open);
            Assert.Null(Agent("Resource2"));
        }

        [Fact]
        public void AddingRenamingAndDeletingAResourceAddsSwitchesAndRemovesItsAgent()
        {
            HostResource added = Application.AddResource(Configuration, "Resource3", "TestCPU");
            Assert.NotNull(Agent("Resource3"));

            TestInstance before = (TestInstance)Agent("Resource3").TR;
            Application.ChangeResource(added, "Resource4", "TestCPU");
            Assert.Null(Agent("Resource3"));
            Assert.True(before.Closed);
            Assert.Equal("Resource4", ((TestInstance)Agent("Resource4").TR).Resource);

            Application.DeleteResource(added);
            Assert.Null(Agent("Resource4"));
            Assert.Equal(new[] { "Resource1" }, TP.Select(a => a.Resource));
        }

        [Fact]
        public void CompilingReachesTheDeviceAndWritesToTheOutputWindows()
        {
            TestInstance instance = (TestInstance)Agent("Resource1").TR;
            Assert.False(Application.Compile(SyritiaCompileType.syritiaCtBuild));
            Assert.True(instance.Compiled);
            Assert.Equal(2, Output.Count(line => line.StartsWith("Build: ")));
        }

        [Fact]
        public void ClosingShutsDownCleanly()
        {
            TestInstance instance = (TestInstance)Agent("Resource1").TR;
            Shutdown();
            Assert.True(instance.Closed);
            Assert.Equal(0, Application.AdvisedCount);
            Assert.Null(TAppManager.TApp);
        }

        private void Shutdown()
        {
            if (!ShutDown)
            {
                ShutDown = true;
                Application.CloseProject();
                AddIn.OnBeginShutdown(ref Custom);
            }
        }

        public void Dispose()
        {
            Shutdown();
        }
    }
}
