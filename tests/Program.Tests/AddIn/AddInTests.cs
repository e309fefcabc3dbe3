using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Host;
using PelmeDor;
using PelmeDor.P600;
using TorvoLin;
using Xunit;

namespace Program.Tests.AddIn
{
    /// <summary>
    /// The add-in in the stand-in host, started as the host's window starts it; the demo project's resources open
    /// through the controller plug-ins in Sytavik\Factory.
    /// </summary>
    public class AddInTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so each test starts its own
        /// host.
        /// </summary>
        private readonly AddInHost Host = new AddInHost();

        [Fact]
        public void ConnectsAndShowsItsExplorer()
        {
            IMULTIPROGBridge bridge = TAppManager.TApp.GetService<IMULTIPROGBridge>("MULTIPROG");
            Assert.Equal("en-US", bridge.Language);
            Assert.Equal("en-US", System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
            Assert.False(bridge.IsExpress);
            // The explorer has to be the one and only control inside the host's first control.
            Assert.Same(Host.TP.GetExplorer(), Host.Control.Controls[0].Controls.Cast<Control>().Single());
        }

        [Fact]
        public void EachResourceOpensThroughThePlugInOfItsProcessorType()
        {
            Assert.IsType<P600TR>(Host.Instance("Resource1"));
            Assert.Equal("P700", Host.Instance("Resource2").Category);
            // A processor type with no plug-in opens no agent and gives null.
            Assert.Null(Host.Open("Resource3", "P999"));
            // The failed open adds no agent: only the demo project's two resources have one.
            Assert.Equal(new[] { "Resource1", "Resource2" }, Host.TP.Select(a => a.Resource));
        }

        [Fact]
        public void AddingRenamingAndDeletingAResourceAddsSwitchesAndRemovesItsAgent()
        {
            // Resource3 is opened as a P600 first, so the rename has an agent to switch.
            var before = (P600TR)Host.Open("Resource3", "P600");
            Host.Application.ChangeResource((HostResource)Host.Configuration.HostResources.Item("Resource3"), "Resource4", "P600");
            Assert.Null(Host.Instance("Resource3"));
            // The old agent is cut loose from the application once its resource is renamed.
            Assert.Null(before.Application);
            Assert.IsType<P600TR>(Host.Instance("Resource4"));

            Host.Application.DeleteResource((HostResource)Host.Configuration.HostResources.Item("Resource4"));
            Assert.Null(Host.Instance("Resource4"));
            Assert.Equal(new[] { "Resource1", "Resource2" }, Host.TP.Select(a => a.Resource));
        }

        /// <summary>
        /// The host's build reaches each resource's controller: Resource1's CPU writes its configuration file, and
        /// Resource2, without a controller, is warned of; the user goes on.
        /// </summary>
        [Fact]
        public void CompilingReachesEachControllerAndWarnsOfAResourceWithoutOne()
        {
            var p600 = (P600TR)Host.Instance("Resource1");
            // Gives Resource1's controller a PU620 CPU through its server, so the build has a
            // device to write into truboot.xml.
            AddInHost.Request(p600.ServerClient, "/Business/CPU/AddDeviceByName", "PU620");
            string warned = null;
            bool errors;
            // The timer ticks on this thread's message loop every 50 ms while Compile runs, keeps
            // the resource name shown by any open warning dialog and presses its OK button so the
            // build goes on.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList copies the open forms first, because clicking OK closes the dialog
                    // and changes OpenForms during the loop.
                    foreach (CompileWarningDialog dialog in Application.OpenForms.OfType<CompileWarningDialog>().ToList())
                    {
                        warned = dialog.Controls.Find("resourceNameLB", true)[0].Text;
                        ((Button)dialog.Controls.Find("okBtn", true)[0]).PerformClick();
                    }
                };
                timer.Start();
                errors = Host.Application.Compile(SYRITIALib.SyritiaCompileType.syritiaCtBuild);
            }
            Assert.False(errors);
            Assert.Contains("PU620", File.ReadAllText(Path.Combine(Host.Configuration.HostResources.Item("Resource1").Path, "truboot.xml")));
            Assert.Equal("[Configuration1:Resource2]", warned);
            Assert.Equal(new[] { "Build: Compiling resource [Configuration1:Resource1]...", "Build: Compiling resource [Configuration1:Resource2]..." },
                Host.Output.Where(line => line.Contains("Compiling resource")));
        }

        [Fact]
        public void ClosingShutsDownCleanly()
        {
            var p600 = (P600TR)Host.Instance("Resource1");
            Host.Dispose();
            // After Dispose the agent has no application, the host application has no advised
            // sinks left and the static TApp is cleared.
            Assert.Null(p600.Application);
            Assert.Equal(0, Host.Application.AdvisedCount);
            Assert.Null(TAppManager.TApp);
        }

        public void Dispose()
        {
            // Also runs after ClosingShutsDownCleanly, which has already disposed this host.
            Host.Dispose();
        }
    }
}
