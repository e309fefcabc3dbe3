/*
 * Shows a dialog built from the JToken in Tag: its HardwareVersion and SoftwareVersion go into the
 * two read-only boxes, and each entry of its DeviceList array becomes one grid row with a checkbox
 * and a status from comparing the target software version with the device's. Load calls RenderUI,
 * so LanguageHelper and Tag must be set before the form is shown. OK replaces DeviceList in Tag
 * with copies of the ticked devices and sets DialogResult to Yes; otherwise the result stays
 * Cancel. The ShieldEvent flag makes the checkbox handlers ignore changes made by code, so
 * select-all and per-row ticks do not re-trigger each other.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.P600;
using TorvoLin.P600.DCP;

namespace ValriNia.P600.GUI
{
    /// <summary>
    /// [介面] 批次更新韌體
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    [ToolboxItem(false)]
    [AppUI(Name = "FBUForm", Type = typeof(FBUForm))]
    public partial class FBUForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// [公開訊號] 語言服務
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper = null;

        /// <summary>
        /// 更新版本中文
        /// </summary>
        private string LessVersionText = null;

        /// <summary>
        /// 覆蓋版本中文
        /// </summary>
        private string EqualVersionText = null;

        /// <summary>
        /// 更高版本中文
        /// </summary>
        private string HeightVersionText = null;

        /// <summary>
        /// 警告中文
        /// </summary>
        private string WarningText = null;

        /// <summary>
        /// 設備列表為空中文提示
        /// </summary>
        private string DeviceListEmpty = null;

        /// <summary>
        /// 遮蔽事件
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 構造
        /// </summary>
        public FBUForm()
        {
            // The shield is raised so that any handler wired inside InitializeComponent returns
            // early if it fires during construction.
            this.ShieldEvent = true;
            this.InitializeComponent();
            // Cancel is the default result, so any close that does not pass a successful OK
            // reports Cancel.
            this.DialogResult = DialogResult.Cancel;
            this.ShieldEvent = false;
        }

        /// <summary>
        /// [介面實作] 渲染UI
        /// </summary>
        public void RenderUI()
        {
            // The shield covers the whole render, because clearing rows and unticking select-all
            // would otherwise run the handlers. Texts are translated first since RenderDeviceList
            // reads them for the status column. LanguageHelper is used without a null check.
            this.ShieldEvent = true;

            // 語言翻譯
            this.LessVersionText  = this.LanguageHelper.Translate("${P600.FBU.Demotion}");
            this.EqualVersionText = this.LanguageHelper.Translate("${P600.FBU.Cover}");
            this.HeightVersionText   = this.LanguageHelper.Translate("${P600.FBU.Upgrade}");
            this.WarningText      = this.LanguageHelper.Translate("${P600.MessageType.Warning}");
            this.DeviceListEmpty  = this.LanguageHelper.Translate("${P600.FBU.DeviceListEmpty}");

            // Layout is held on both the form and the grid while rows are replaced, then resumed
            // with a layout pass below.
            this.SuspendLayout();
            this.dataGridView.SuspendLayout();
            // 清空
            this.dataGridView.Rows.Clear();
            // 解析刷新參數
            JToken param = this.Tag as JToken;
            // If Tag is not a JToken, the grid stays empty and the version boxes keep their
            // previous text.
            if (param != null)
            {
                // 渲染File資訊
                this.RenderFile(param);

                // 渲染設備列表
                string newSoftwareVersion = param.Value<string>(@"SoftwareVersion");
                // A missing or non-array DeviceList gives null, which RenderDeviceList treats as
                // no devices.
                JArray deviceJArray       = param[@"DeviceList"] as JArray;
                this.RenderDeviceList(newSoftwareVersion, deviceJArray);
            }

            this.dataGridView.ResumeLayout(true);
            this.ResumeLayout(true);

            this.ShieldEvent = false;
        }

        /// <summary>
        /// 關閉UI
        /// </summary>
        public void CloseUI()
        {
            // Only the helper reference is dropped; RenderUI run after this would fail on
            // Translate.
            this.LanguageHelper = null;
        }

        /// <summary>
        /// 渲染File資訊
        /// </summary>
        /// <param name="param"></param>
        private void RenderFile(JToken param)
        {
            if (param == null)
            {
                return;
            }

            // A missing key reads as null, which a TextBox shows as empty.
            string newHardwareVersion = param.Value<string>(@"HardwareVersion");
            string newSoftwareVersion = param.Value<string>(@"SoftwareVersion");

            this.updateHardwareVersionTB.Text = newHardwareVersion;
            this.updateSoftwareVersionTB.Text = newSoftwareVersion;

            // Unticking here does not reach selectAllCB_CheckedChanged, because RenderUI holds the
            // shield; each row gets its own first tick from the version comparison.
            this.selectAllCB.Checked = false;
        }

        /// <summary>
        /// 渲染設備列表
        /// </summary>
        /// <param name="newSoftwareVersion"></param>
        /// <param name="deviceJArray"></param>
        private void RenderDeviceList(string newSoftwareVersion, JArray deviceJArray)
        {
            // Null or empty lists add nothing; RenderUI has already cleared the old rows.
            if (deviceJArray == null)
            {
                return;
            }

            int deviceCount = deviceJArray.Count;
            if (deviceCount < 1)
            {
                return;
            }

            // 渲染設備列表
            foreach (var device in deviceJArray)
            {
                // 創建空白行
                DataGridViewRow gridRow = new DataGridViewRow();
                // The Tag keeps the whole device token, so okBtn_Click can return every field,
                // including those not shown in the grid.
                gridRow.Tag             = device;

                // 取得設備資訊
                string deviceName      = device.Value<string>(@"Name");
                // Missing keys read as null and show as empty cells.
                string deviceType      = device.Value<string>(@"DeviceType");
                string ipAddress       = device.Value<string>(@"IPAddress");
                string hardwareVersion = device.Value<string>(@"HardwareVersion");
                string softwareVersion = device.Value<string>(@"SoftwareVersion");

                // 取得狀態變更內容
                bool DevCanUpdate  = false;
                string changeStatus = null;
                // Versions such as "V10.0" are compared as numbers after the leading "V", so they
                // sort after "V9.0"; other text, and a null, as text. A null on either side sorts
                // first: a device with no SoftwareVersion always counts as an upgrade.
                Version newVersion, oldVersion;
                // Example: target "V1.10" against device "V1.9" parses to 1.10 and 1.9, so cp > 0
                // and the row is an upgrade. Compared as text, '1' < '9' would give a downgrade.
                // "V10" alone fails Version.TryParse, which needs two parts, and when either side
                // fails both go through string.Compare.
                int cp = Version.TryParse(newSoftwareVersion?.TrimStart('V'), out newVersion) && Version.TryParse(softwareVersion?.TrimStart('V'), out oldVersion)
                    ? newVersion.CompareTo(oldVersion)
                    : string.Compare(newSoftwareVersion, softwareVersion);
                // A negative result means the target is older than the device's version.
                if (cp < 0)
                {
                    changeStatus = this.LessVersionText;
                }
                else if (cp == 0)
                {
                    // Same version: shown as overwrite and left unticked.
                    changeStatus = this.EqualVersionText;
                }
                else
                {
                    changeStatus = this.HeightVersionText;
                    // Only this branch sets the flag, so only upgrade rows start ticked; the user
                    // may still tick the others.
                    DevCanUpdate = true;
                }

                // 插入選擇行
                DataGridViewCheckBoxCell selectCell = new DataGridViewCheckBoxCell();

                selectCell.Value = DevCanUpdate;

                // The cell positions 0–6 follow the column order in the designer; every handler
                // reads index 0 as the checkbox.
                gridRow.Cells.Insert(0, selectCell);

                // 插入設備名稱行
                DataGridViewTextBoxCell deviceNameCell = new DataGridViewTextBoxCell();
                deviceNameCell.Value = deviceName;
                gridRow.Cells.Insert(1, deviceNameCell);

                // 插入設備類型行
                DataGridViewTextBoxCell deviceTypeCell = new DataGridViewTextBoxCell();
                deviceTypeCell.Value = deviceType;

                gridRow.Cells.Insert(2, deviceTypeCell);

                // 插入IP位址行
                DataGridViewTextBoxCell ipAddressCell = new DataGridViewTextBoxCell();
                ipAddressCell.Value = ipAddress;

                gridRow.Cells.Insert(3, ipAddressCell);

                // 插入硬體版本行
                DataGridViewTextBoxCell hardwareVersionCell = new DataGridViewTextBoxCell();
                hardwareVersionCell.Value = hardwareVersion;

                gridRow.Cells.Insert(4, hardwareVersionCell);

                // 插入軟體版本行
                DataGridViewTextBoxCell softwareVersionCell = new DataGridViewTextBoxCell();
                softwareVersionCell.Value = softwareVersion;

                gridRow.Cells.Insert(5, softwareVersionCell);

                // 插入狀態變更行
                DataGridViewTextBoxCell changeStatusCell = new DataGridViewTextBoxCell();
                changeStatusCell.Value = changeStatus;

                gridRow.Cells.Insert(6, changeStatusCell);

                // 添加到UI
                this.dataGridView.Rows.Add(gridRow);
            }
        }

        /// <summary>
        /// 取消譁更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // Neither DialogResult nor Tag is touched here, so the Cancel set in the constructor
            // stands.
            this.Close();
        }

        /// <summary>
        /// 開始譁更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okBtn_Click(object sender, EventArgs e)
        {
            // Skips a click that arrives while another handler or a render holds the shield.
            if (this.ShieldEvent)
            {
                return;
            }

            this.ShieldEvent = true;
            // 遍歷修改參數到Tag
            JArray newDevList = new JArray();

            foreach (DataGridViewRow gridRow in this.dataGridView.Rows)
            {
                DataGridViewCheckBoxCell selCell = gridRow.Cells[0] as DataGridViewCheckBoxCell;
                if (selCell == null)
                {
                    continue;
                }

                // The cast relies on every row built by RenderDeviceList holding a bool in this
                // cell.
                bool selected = (bool)selCell.Value;
                if (!selected)
                {
                    continue;
                }

                JToken cacheDev = gridRow.Tag as JToken;
                if (cacheDev == null)
                {
                    continue;
                }

                // The copy goes into the new list, so the row's Tag token stays as it was.
                JToken newDev = cacheDev.DeepClone();
                newDevList.Add(newDev);
            }

            // With nothing ticked, a warning is shown, the result stays Cancel and the shield is
            // released so OK can be pressed again.
            if (newDevList.Count < 1)
            {
                MessageBox.Show(this, DeviceListEmpty, WarningText, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.ShieldEvent = false;
                return;
            }

            JToken param = this.Tag as JToken;
            if (param != null)
            {
                // Tag is the caller's own JToken, so DeviceList is replaced in place and anyone
                // holding that token sees the filtered list. DialogResult Yes closes a form shown
                // with ShowDialog. If Tag is not a JToken, nothing is written and the form stays
                // open.
                param[@"DeviceList"] = newDevList;

                // 返回確認
                this.DialogResult = DialogResult.Yes;
            }

            this.ShieldEvent = false;
        }

        /// <summary>
        /// 加載完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BetchUpgradeFirmwareForm_Load(object sender, EventArgs e)
        {
            // Rendering on Load means the grid always reflects the Tag present when the form is
            // first shown.
            this.RenderUI();
        }

        /// <summary>
        /// 關閉視窗
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BetchUpgradeFirmwareForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing drops the language helper through CloseUI.
            this.CloseUI();
        }

        /// <summary>
        /// 單列選取切換
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Value writes done by selectAllCB_CheckedChanged or RenderUI arrive here under the
            // shield and are ignored.
            if (this.ShieldEvent)
            {
                return;
            }

            this.ShieldEvent = true;
            // 檢查是否為項目選擇
            if (e.ColumnIndex == 0)
            {
                DataGridViewCheckBoxCell selCell = this.dataGridView.Rows[e.RowIndex].Cells[0] as DataGridViewCheckBoxCell;
                if (selCell != null)
                {
                    // Unticking any row clears select-all. Ticking a row never sets it, even when
                    // every row ends up ticked.
                    bool singleSelected = (bool)selCell.Value;
                    // 單項不被選擇時，全選被修改為false
                    if (!singleSelected)
                    {
                        if (this.selectAllCB.Checked)
                        {
                            // This raises selectAllCB_CheckedChanged, which returns at once under
                            // the shield, so the other rows keep their ticks.
                            this.selectAllCB.Checked = false;
                        }
                    }
                }
            }

            this.ShieldEvent = false;
        }

        /// <summary>
        /// 全選切換
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void selectAllCB_CheckedChanged(object sender, EventArgs e)
        {
            if (this.ShieldEvent)
            {
                return;
            }

            this.ShieldEvent = true;
            // 取得狀態
            bool state = this.selectAllCB.Checked;

            // 修改項目狀態
            foreach (DataGridViewRow gridRow in this.dataGridView.Rows)
            {
                // Every row is set to the box's state, including downgrade and overwrite rows.
                // Each write raises CellValueChanged, which the shield makes return early.
                DataGridViewCheckBoxCell selCell1 = gridRow.Cells[0] as DataGridViewCheckBoxCell;
                if (selCell1 == null)
                {
                    continue;
                }

                selCell1.Value = state;
            }

            this.ShieldEvent = false;
        }
    }
}
