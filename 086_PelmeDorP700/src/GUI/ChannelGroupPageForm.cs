/*
 * Shows an edit dialog for one expansion module, whose data arrives as a JToken in the form's Tag.
 * RenderUI fills the name box and the summed channel count, then builds the position list with the
 * current position first, adding any positions the server returns for the module's parent. Picking
 * a position regenerates the default name "ModuleTypeName_NN" only while the name box still holds
 * the previous default. Saving writes the name and position back into the same JToken and sends it
 * for update. ShieldEvent keeps the handlers inert while code, rather than the user, changes the
 * controls.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "ChannelGroupPageForm", Type = typeof(ChannelGroupPageForm))]
    public class ChannelGroupPageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Must be set before the form loads, because RenderUI uses it to fetch positions and
        /// saveBtn_Click uses it to send the update.
        /// </summary>
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// True while code changes controls. Every handler does nothing while it is set, and each
        /// handler also sets it for its own duration so nested events cannot re-enter.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 定于volt扩展模块名称为“VOLT扩展模块_位置号”
        /// 当位置号修改时，通道显示模块的名字也自动对号改变
        /// 但考虑到人手工修改模块名字，所以仍然保留
        /// 旧模块名保存在oldName变量里
        /// </summary>
        private string oldName;

        private System.ComponentModel.IContainer components = null;
        private Button saveBtn;
        private Button resetBtn;
        private ComboBox positionCBB;
        private Label positionLB;
        private TextBox channelCountTB;
        private Label channelCountLB;
        private TextBox moduleNameTB;
        private Label moduleNameLB;

        public ChannelGroupPageForm()
        {
            // Guards the designer setup, which wires SelectedIndexChanged and the button handlers.
            this.ShieldEvent = true;
            InitializeComponent();
            this.ShieldEvent = false;
        }

        private void ChannelGroupPageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        private void ChannelGroupPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.CloseUI();
        }

        public void RenderUI()
        {
            // Keeps the DataSource and SelectedIndex assignments below from running
            // positionCBB_SelectedIndexChanged and rewriting the name.
            this.ShieldEvent = true;
            JToken jtoken = this.Tag as JToken;
            if (jtoken != null)
            {

                this.moduleNameTB.Text = jtoken.Value<string>("Name");
                int aoCount = jtoken.Value<int>("AOCount");
                int aiCount = jtoken.Value<int>("AICount");
                int doCount = jtoken.Value<int>("DOCount");
                int diCount = jtoken.Value<int>("DICount");
                // For example, 4 AO, 4 AI, 8 DO and 8 DI channels show as 24.
                this.channelCountTB.Text = (aoCount + aiCount + doCount + diCount).ToString();

                string parentId = jtoken.Value<string>("ParentId");
                string moduleTypeName = jtoken.Value<string>("ModuleTypeName");
                string positionName = jtoken.Value<string>("PositionName");
                string oldPositionId = jtoken.Value<string>("PositionId");
                // Default name for the current position, e.g. type "VOLT" at position "3" gives
                // "VOLT_03". PadLeft only pads to two characters, so "12" stays "12".
                oldName = moduleTypeName + "_" + positionName.PadLeft(2, '0');
                DataTable positionListDataTable = new DataTable();
                positionListDataTable.Columns.Add("Name");
                positionListDataTable.Columns.Add("Value");

                // The current position goes in as row 0, so SelectedIndex 0 below preselects it
                // even when no server list arrives.
                DataRow oldDataRow = positionListDataTable.NewRow();
                oldDataRow["Name"] = positionName;
                oldDataRow["Value"] = oldPositionId;
                positionListDataTable.Rows.Add(oldDataRow);

                log.Debug("调用配置模块获取位置列表");
                JArray positionJArray = null;
                this.ServerClient.CreateRequest("/ChannelGroup/Position/GetPositionList", parentId)
                .Success((positionListObject) =>
                {
                    log.Debug("配置模块成功获取位置列表");
                    positionJArray = positionListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Warn(ex, "配置模块未能成功获取位置列表");
                })
                .Request();
                // Rows are added only if the Success callback has set positionJArray by the time
                // Request returns. Otherwise the combo holds the single current position.
                if (positionJArray != null && positionJArray.Count > 0)
                {
                    foreach (JToken p in positionJArray)
                    {
                        string id = p.Value<string>("Id");
                        string name = p.Value<string>("Name");
                        DataRow dr = positionListDataTable.NewRow();
                        dr["Name"] = name;
                        dr["Value"] = id;
                        positionListDataTable.Rows.Add(dr);
                    }
                }

                this.positionCBB.DisplayMember = "Name";
                this.positionCBB.ValueMember = "Value";
                this.positionCBB.DataSource = positionListDataTable;
                this.positionCBB.SelectedIndex = 0;

            }
            this.ShieldEvent = false;
        }

        public void CloseUI()
        {
            // Runs from FormClosing. RenderUI and saveBtn_Click both need the client, so neither
            // may run after this.
            this.ServerClient = null;
        }


        private void resetBtn_Click(object sender, EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                // Closes without saving, leaving Tag untouched.
                this.Close();
            }
        }

        private void positionCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                // Builds the name from the displayed position name, not its Id.
                string value = this.positionCBB.Text;
                if (!string.IsNullOrEmpty(value))
                {
                    JToken jtoken = this.Tag as JToken;
                    string moduleTypeName = jtoken.Value<string>("ModuleTypeName");
                    string newName = moduleTypeName + "_" + value.PadLeft(2, '0');
                    string inTBName = this.moduleNameTB.Text;
                    // Replaces the name only if it still equals the last generated default, which
                    // keeps a hand-edited name. oldName advances either way, so the next change
                    // compares against the newest default.
                    if (inTBName == this.oldName)
                    {
                        this.moduleNameTB.Text = newName;
                        this.oldName = newName;
                    }
                    else
                    {
                        this.oldName = newName;
                    }

                }
                this.ShieldEvent = false;
            }
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                string newModuleName = this.moduleNameTB.Text;
                // An empty name falls back to the default for the position that is currently
                // selected.
                if (newModuleName == null || newModuleName.Length < 1)
                {
                    newModuleName = this.oldName;
                    moduleNameTB.Text = newModuleName;
                }
                // Reads the Id stored in the Value column, while Text holds the position name.
                string newPositionId = this.positionCBB.SelectedValue as string;
                string newPositionName = this.positionCBB.Text;
                JToken newJtoken = this.Tag as JToken;
                if (newJtoken != null)
                {
                    // Edits the Tag object in place, so the form's data carries the new values
                    // even if the update fails.
                    newJtoken["ModuleId"] = newJtoken.Value<string>("Id");
                    newJtoken["Name"] = newModuleName;
                    newJtoken["PositionId"] = newPositionId;
                    newJtoken["PositionName"] = newPositionName; 

                    log.Debug("调用业务模块修改扩展模块");
                    this.ServerClient.CreateRequest("/Business/ChannelGroup/UpdateModule", newJtoken)
                    .Success((_) =>
                    {
                        log.Debug("业务模块成功修改扩展模块");
                        // The form closes only on success. On error it stays open with the edits
                        // still shown.
                        this.Close();
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功修改扩展模块");
                    })
                    .Request();
                }
                this.ShieldEvent = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout, with texts and positions taken from resources. Both text boxes are
        /// read-only, and the DropDownList style limits the position to the listed rows.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChannelGroupPageForm));
            this.saveBtn = new Button();
            this.resetBtn = new Button();
            this.positionCBB = new ComboBox();
            this.positionLB = new Label();
            this.channelCountTB = new TextBox();
            this.channelCountLB = new Label();
            this.moduleNameTB = new TextBox();
            this.moduleNameLB = new Label();
            this.SuspendLayout();
            // 
            // saveBtn
            // 
            resources.ApplyResources(this.saveBtn, "saveBtn");
            this.saveBtn.Name = "saveBtn";
            this.saveBtn.UseVisualStyleBackColor = true;
            this.saveBtn.Click += new EventHandler(this.saveBtn_Click);
            // 
            // resetBtn
            // 
            resources.ApplyResources(this.resetBtn, "resetBtn");
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.UseVisualStyleBackColor = true;
            this.resetBtn.Click += new EventHandler(this.resetBtn_Click);
            // 
            // positionCBB
            // 
            this.positionCBB.DropDownStyle = ComboBoxStyle.DropDownList;
            this.positionCBB.FormattingEnabled = true;
            resources.ApplyResources(this.positionCBB, "positionCBB");
            this.positionCBB.Name = "positionCBB";
            this.positionCBB.SelectedIndexChanged += new EventHandler(this.positionCBB_SelectedIndexChanged);
            // 
            // positionLB
            // 
            resources.ApplyResources(this.positionLB, "positionLB");
            this.positionLB.Name = "positionLB";
            // 
            // channelCountTB
            // 
            resources.ApplyResources(this.channelCountTB, "channelCountTB");
            this.channelCountTB.Name = "channelCountTB";
            this.channelCountTB.ReadOnly = true;
            // 
            // channelCountLB
            // 
            resources.ApplyResources(this.channelCountLB, "channelCountLB");
            this.channelCountLB.Name = "channelCountLB";
            // 
            // moduleNameTB
            // 
            resources.ApplyResources(this.moduleNameTB, "moduleNameTB");
            this.moduleNameTB.Name = "moduleNameTB";
            this.moduleNameTB.ReadOnly = true;
            // 
            // moduleNameLB
            // 
            resources.ApplyResources(this.moduleNameLB, "moduleNameLB");
            this.moduleNameLB.Name = "moduleNameLB";
            // 
            // ChannelGroupPageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.saveBtn);
            this.Controls.Add(this.resetBtn);
            this.Controls.Add(this.positionCBB);
            this.Controls.Add(this.positionLB);
            this.Controls.Add(this.channelCountTB);
            this.Controls.Add(this.channelCountLB);
            this.Controls.Add(this.moduleNameTB);
            this.Controls.Add(this.moduleNameLB);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChannelGroupPageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.ChannelGroupPageForm_FormClosing);
            this.Load += new EventHandler(this.ChannelGroupPageForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
