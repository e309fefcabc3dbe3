using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;

namespace PelmeDor.P700.GUI
{
    /// <summary>
    /// Dialog that adds one channel group (extension module) from the hardware catalogue to the
    /// parent held in Tag (local IO or a CI710 slave); Yes once the module is added.
    /// </summary>
    [AppUI(Name = "AddChannelGroupPageForm", Type = typeof(AddChannelGroupPageForm))]
    public class AddChannelGroupPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private ComboBox moduleCBB;
        private Button addBtn;

        public AddChannelGroupPageForm()
        {
            moduleCBB = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 12, Top = 12, Width = 260 };
            addBtn = new Button { Text = "OK", Left = 116, Top = 44, Width = 75 };
            addBtn.Click += AddBtn_Click;
            Controls.Add(moduleCBB);
            Controls.Add(addBtn);
            // Cancel ends the caller's add loop (it reopens the dialog after each added module).
            CancelButton = new Button { Text = "Cancel", Left = 197, Top = 44, Width = 75, DialogResult = DialogResult.Cancel };
            Controls.Add((Button)CancelButton);
            ClientSize = new System.Drawing.Size(284, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add";
            Load += (s, e) => RenderUI();
        }

        public void RenderUI()
        {
            moduleCBB.Items.Clear();
            ServerClient.CreateRequest("/Hardware/ChannelGroup/GetGroupList").Success(list =>
            {
                foreach (JToken module in (list as JArray) ?? new JArray())
                {
                    moduleCBB.Items.Add((string)module);
                }
            }).Error(ex => MessageBox.Show(this, ex.Message)).Request();
            if (moduleCBB.Items.Count > 0)
            {
                moduleCBB.SelectedIndex = 0;
            }
        }

        private void AddBtn_Click(object sender, EventArgs e)
        {
            JToken parent = Tag as JToken;
            if (parent == null || moduleCBB.SelectedItem == null)
            {
                return;
            }
            JObject param = new JObject();
            // The parent's name and description are left to the service, which derives them from the parent's position
            // (A00_IOC, A02_CI710) as for the modules read from the device.
            param["ParentId"] = parent.Value<string>("Id");
            param["ModuleName"] = moduleCBB.SelectedItem.ToString();
            ServerClient.CreateRequest("/Business/ChannelGroup/AddModuleByName", param).Success(id =>
            {
                DialogResult = DialogResult.Yes;
            }).Error(ex => MessageBox.Show(this, ex.Message)).Request();
        }

        public void CloseUI()
        {
            Tag = null;
        }
    }
}
