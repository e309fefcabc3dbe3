using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace Program.Tests.Common
{
    /// <summary>
    /// The shared PelmeDor.Common modules as a controller plug-in joins them: a resource of the processor type
    /// (a P500 added to the demo project, or its P700 Resource2, under which DP runs) opened in the stand-in host.
    /// </summary>
    public class PlugInApp : AddInHost
    {
        public PlugInApp(string processorType = "P500") : base(processorType)
        {
        }

        /// <summary>
        /// Adds the P500 catalogue's CPU, as the resource's tree adds it (with its ports, Modbus slave and memory), and
        /// returns its id.
        /// </summary>
        public string AddCPU()
        {
            Request("/Business/CPU/AddCPUByName", "P500");
            return ((JToken)Request("/CPU/GetCPU")).Value<string>("Id");
        }

        /// <summary>
        /// Presses a page's OK and waits until the page has closed: its save runs on a thread of its own that then closes
        /// the page, and a test that ends while that thread still calls a window ends the runner.
        /// </summary>
        public static void OK(Form page)
        {
            ((Button)page.Controls.Find("okBtn", true).Single()).PerformClick();
            for (int i = 0; i < 500 && !page.IsDisposed; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }
    }
}
