using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.GUI;
using Xunit;

namespace Program.Tests.P700
{
    public class PortPageTests
    {
        /// <summary>
        /// A catalogue PU710's serial ports, as its node's Serial ports item opens them: the parity shows one of its list's
        /// names (a value the list lacks turned blank on a first click, and was saved so), and Save keeps it.
        /// </summary>
        [Fact]
        public void SerialPortsShowAndKeepAListedParity()
        {
            using (var host = new AddInHost("P700"))
            {
                host.ShowRoot();
                host.Request("/Hardware/SelectVersion", "V1");
                host.Request("/Business/CPU/AddCPUByName", "PU710");
                JToken cpu = host.Request<JToken>("/CPU/GetCPU");
                var form = host.Bean<COMPortPageForm>("COMPortPageForm");
                form.Tag = cpu;
                form.Show();
                var parity = (DataGridViewComboBoxCell)((DataGridView)form.Controls.Find("dataGridView", true)[0]).Rows[0].Cells[4];
                Assert.True(parity.Items.Contains(parity.Value));
                ((Button)form.Controls.Find("saveBtn", true)[0]).PerformClick();
                Assert.Equal("None", host.Request<JArray>("/COMPort/GetPortList", cpu.Value<string>("Id"))[0].Value<string>("CheckBit"));
            }
        }
    }
}
