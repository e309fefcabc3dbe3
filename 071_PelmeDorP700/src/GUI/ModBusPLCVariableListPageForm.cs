using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace PelmeDor.P700.GUI
{
    /// <summary>
    /// Variable list of a ModBus PLC device (Tag holds the device's JSON): the variables that the
    /// common ModBus module keeps for the device, one row each.
    /// </summary>
    [AppUI(Name = "ModBusPLCVariableListPageForm", Type = typeof(ModBusPLCVariableListPageForm))]
    public class ModBusPLCVariableListPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private DataGridView variableGrid;

        public ModBusPLCVariableListPageForm()
        {
            variableGrid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
            Controls.Add(variableGrid);
            ClientSize = new System.Drawing.Size(640, 400);
            StartPosition = FormStartPosition.CenterParent;
            Text = "ModBus";
            Load += (s, e) => RenderUI();
        }

        public void RenderUI()
        {
            variableGrid.Rows.Clear();
            variableGrid.Columns.Clear();
            if (!(Tag is JToken device))
            {
                return;
            }
            ServerClient.CreateRequest("/Business/ModBus/GetVariableList", device.Value<string>("Id")).Success(list =>
            {
                foreach (JObject variable in (list as JArray) ?? new JArray())
                {
                    foreach (JProperty property in variable.Properties())
                    {
                        if (!variableGrid.Columns.Contains(property.Name))
                        {
                            variableGrid.Columns.Add(property.Name, property.Name);
                        }
                    }
                    int row = variableGrid.Rows.Add();
                    foreach (JProperty property in variable.Properties())
                    {
                        variableGrid.Rows[row].Cells[property.Name].Value = property.Value.ToString();
                    }
                }
            }).Error(ex => MessageBox.Show(this, ex.Message)).Request();
        }

        public void CloseUI()
        {
            Tag = null;
        }
    }
}
