/*
 * Shows one PROFINET submodule on a dialog page so its slot position can be changed, and returns
 * the chosen position as JSON. The caller puts a JToken with the module's fields in Tag before
 * calling RenderUI. RenderUI fills the read-only name and info boxes, then builds the position
 * list from the current position plus the free positions the server returns for the parent and GSD
 * ids. Check later reads the combo selection and returns ModuleId, PositionId and PositionName, or
 * null. Both methods skip virtual and fixed modules.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [System.Obsolete]
    [System.ComponentModel.ToolboxItem(false)]
    [AppUI(Name = "ProfiNetSubModuleUpdatePageControl", Type = typeof(PelmeDor.Common.GUI.ProfiNetSubModuleUpdatePageControl))]
    public class ProfiNetSubModuleUpdatePageControl : UserControl, IAppUI
    {

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These three members are marked as AppResource. In this class, only CloseUI assigns them,
        /// and it clears them; RenderUI and Check need them set.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [Mimevan.Tools.App.Local.AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [Mimevan.Tools.App.Local.AppResource("GUIStack")]
        public IGUIStack GUIStack;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label nameLB;
        private System.Windows.Forms.TextBox nameTB;
        private System.Windows.Forms.Label positionLB;
        private System.Windows.Forms.ComboBox positionCBB;
        private System.Windows.Forms.Label infoLB;
        private System.Windows.Forms.RichTextBox infoRTB;

        public ProfiNetSubModuleUpdatePageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Everything is read from Tag, so Tag must hold the module JToken before this runs.
        /// Nothing is cleared first, so an early return leaves the combo with its previous binding.
        /// </summary>
        public void RenderUI()
        {
            JToken MyTag = Tag as JToken;
            if (MyTag == null)
            {
                return;
            }

            // 读取模块信息
            string ParentId = MyTag.Value<string>("ParentId");
            string GSDId = MyTag.Value<string>("GSDId");
            bool IsVirtual = MyTag.Value<bool>("IsVirtual");
            if (IsVirtual)
            {
                return;
            }

            bool IsFixed = MyTag.Value<bool>("IsFixed");
            if (IsFixed)
            {
                return;
            }

            // 读取子模块位置信息
            string PositionId = MyTag.Value<string>("PositionId");
            string PositionName = MyTag.Value<string>("PositionName");

            // A missing position id or name stops rendering before the combo is bound. Check then
            // finds no selected item and shows its error box.
            if (string.IsNullOrEmpty(PositionId))
            {
                return;
            }

            if (string.IsNullOrEmpty(PositionName))
            {
                return;
            }

            // 读取子模块信息
            string Name = MyTag.Value<string>("Name");
            string Info = MyTag.Value<string>("Info");

            // 构造可用的子模块位置列表
            DataTable PositionList = new DataTable();
            // The current position goes in as the first row, even though it is not free, so it can
            // be shown and preselected below. Server results are appended after it.
            PositionList.Columns.Add("Id");
            PositionList.Columns.Add("Name");

            DataRow PositionRow = PositionList.NewRow();
            PositionRow["Id"] = PositionId;
            PositionRow["Name"] = PositionName;
            PositionList.Rows.Add(PositionRow);

            // 通过Socket通讯获取可用的子模块位置列表
            log.Debug("调用配置模块获取可用的PROFINET子模块位置列表");
            JArray PositionJArray = null;
            JToken GetPositionList = new JObject();
            GetPositionList["ParentId"] = ParentId;
            GetPositionList["GSDId"] = GSDId;
            // PositionJArray is read as soon as Request() returns, so server rows appear only if
            // the Success callback has run by then. On an error, or a result that is not a JArray,
            // the list holds just the current position.
            ServerClient.CreateRequest("/Config/ProfiNet/Sub/Module/GetFreePositionList", GetPositionList)
                .Success(delegate (object positionListObject)
                {
                    log.Debug("配置模块成功获取可用的PROFINET子模块位置列表");
                    PositionJArray = positionListObject as JArray;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "配置模块未能成功获取可用的PROFINET子模块位置列表");
                }).Request();

            // 渲染可用插槽位置清单
            if (PositionJArray != null && PositionJArray.Count > 0)
            {
                foreach (JToken PositionJToken in PositionJArray)
                {
                    string CurrPositionId = PositionJToken.Value<string>("Id");
                    string CurrPositionName = PositionJToken.Value<string>("Name");

                    DataRow CurrPositionRow = PositionList.NewRow();
                    CurrPositionRow["Id"] = CurrPositionId;
                    CurrPositionRow["Name"] = CurrPositionName;

                    PositionList.Rows.Add(CurrPositionRow);
                }
            }

            // 渲染子模块位置选择框
            nameTB.Text = Name;
            positionCBB.DisplayMember = "Name";
            positionCBB.ValueMember = "Id";
            positionCBB.DataSource = PositionList;
            // Selecting by PositionId picks the first row, so the page opens on the module's
            // present slot. The DropDownList style set in InitializeComponent prevents free-text
            // entry.
            positionCBB.SelectedValue = PositionId;
            infoRTB.Text = Info;
        }

        public void CloseUI()
        {
            LanguageHelper = null;
            GUIStack = null;
            ServerClient = null;
        }

        /// <summary>
        /// For a missing Tag or a virtual or fixed module, this returns null without a message.
        /// When nothing is selected, it shows an error box and then returns null. Otherwise it
        /// returns a new object, whose PositionId equals the current one if the user changed
        /// nothing.
        /// </summary>
        public JToken Check()
        {
            JToken Result = null;

            JToken MyTag = Tag as JToken;
            if (MyTag == null)
            {
                return Result;
            }

            bool IsVirtual = MyTag.Value<bool>("IsVirtual");
            if (IsVirtual)
            {
                return Result;
            }

            bool IsFixed = MyTag.Value<bool>("IsFixed");
            if (IsFixed)
            {
                return Result;
            }

            // 读取选中的子模块位置
            DataRowView PositionRowView = positionCBB.SelectedItem as DataRowView;
            if (PositionRowView == null)
            {
                string Caption = LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
                string Message = LanguageHelper.Translate("${ProfiNet.GUI.Sub.Module.PositionNULL}");
                MessageBox.Show(GUIStack.Peek(), Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return Result;
            }

            // Both values come from the bound DataRowView, so they are the Id and Name strings
            // that RenderUI placed in the DataTable.
            string PositionId = PositionRowView["Id"].ToString();
            string PositionName = PositionRowView["Name"].ToString();
            string ModuleId = MyTag.Value<string>("Id");

            Result = new JObject();
            Result["ModuleId"] = ModuleId;
            Result["PositionId"] = PositionId;
            Result["PositionName"] = PositionName;

            return Result;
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
        /// Builds the labels, the read-only name and info boxes, and the position combo, applying
        /// text and layout from the control's resources. Layout stays suspended until all six
        /// controls are added.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfiNetSubModuleUpdatePageControl));
            this.nameLB = new System.Windows.Forms.Label();
            this.nameTB = new System.Windows.Forms.TextBox();
            this.positionLB = new System.Windows.Forms.Label();
            this.positionCBB = new System.Windows.Forms.ComboBox();
            this.infoLB = new System.Windows.Forms.Label();
            this.infoRTB = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // nameLB
            // 
            resources.ApplyResources(this.nameLB, "nameLB");
            this.nameLB.Name = "nameLB";
            // 
            // nameTB
            // 
            resources.ApplyResources(this.nameTB, "nameTB");
            this.nameTB.Name = "nameTB";
            this.nameTB.ReadOnly = true;
            // 
            // positionLB
            // 
            resources.ApplyResources(this.positionLB, "positionLB");
            this.positionLB.Name = "positionLB";
            // 
            // positionCBB
            // 
            resources.ApplyResources(this.positionCBB, "positionCBB");
            this.positionCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.positionCBB.FormattingEnabled = true;
            this.positionCBB.Name = "positionCBB";
            // 
            // infoLB
            // 
            resources.ApplyResources(this.infoLB, "infoLB");
            this.infoLB.Name = "infoLB";
            // 
            // infoRTB
            // 
            resources.ApplyResources(this.infoRTB, "infoRTB");
            this.infoRTB.Name = "infoRTB";
            this.infoRTB.ReadOnly = true;
            // 
            // ProfiNetSubModuleUpdatePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.infoRTB);
            this.Controls.Add(this.infoLB);
            this.Controls.Add(this.positionCBB);
            this.Controls.Add(this.positionLB);
            this.Controls.Add(this.nameTB);
            this.Controls.Add(this.nameLB);
            this.Name = "ProfiNetSubModuleUpdatePageControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
