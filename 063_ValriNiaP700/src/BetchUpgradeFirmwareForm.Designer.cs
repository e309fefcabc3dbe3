using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;

namespace ValriNia.P700
{
    [AppUI(Names = new string[] { "BetchUpgradeFirmwareForm" }, Types = new Type[] { typeof(BetchUpgradeFirmwareForm) })]
    public partial class BetchUpgradeFirmwareForm : Form, IAppUI
    {
        private bool ShieldEvent;

        #region appresource
        //语言资源
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        #endregion

        #region 渲染界面
        public void RenderUI()
        {
            ShieldEvent = true;
            string demotion_Str = LanguageHelper.Translate("${P700.FBU.Demotion}");
            string cover_Str = LanguageHelper.Translate("${P700.FBU.Cover}");
            string upgrade_Str = LanguageHelper.Translate("${P700.FBU.Upgrade}");
            SuspendLayout();
            dataGridView.SuspendLayout();
            #region 数据显示
            dataGridView.Rows.Clear();
            JToken firmware = this.Tag as JToken;
            if (firmware != null)
            {
                var firmwareHardwareVersion = firmware.Value<string>("HardwareVersion");
                var firmwareSoftwareVersion = firmware.Value<string>("SoftwareVersion");
                var deviceList = firmware["DeviceList"] as JArray;
                updateHardwareVersionTB.Text = firmwareHardwareVersion;
                updateSoftwareVersionTB.Text = firmwareSoftwareVersion;
                selectAllCB.Checked = true;
                if (deviceList != null && deviceList.Count > 0)//设备不为空
                    if (deviceList != null && deviceList.Count > 0)
                    {
                        foreach (var item in deviceList)
                        {
                            var deviceHardwareVersion = item.Value<string>("HardwareVersion");
                            var deviceSoftwareVersion = item.Value<string>("SoftwareVersion");
                            DataGridViewRow gridView = new DataGridViewRow();
                            gridView.Tag = item;
                            DataGridViewCheckBoxCell checkBoxCell = new DataGridViewCheckBoxCell();
                            checkBoxCell.Value = true;
                            gridView.Cells.Insert(0, checkBoxCell);

                            DataGridViewTextBoxCell deviceName = new DataGridViewTextBoxCell();
                            deviceName.Value = item.Value<string>("Name");
                            gridView.Cells.Insert(1, deviceName);

                            DataGridViewTextBoxCell deviceType = new DataGridViewTextBoxCell();
                            deviceType.Value = item.Value<string>("DeviceType");
                            gridView.Cells.Insert(2, deviceType);

                            DataGridViewTextBoxCell ipAddress = new DataGridViewTextBoxCell();
                            ipAddress.Value = item.Value<string>("IPAddress");
                            gridView.Cells.Insert(3, ipAddress);

                            DataGridViewTextBoxCell deviceHV = new DataGridViewTextBoxCell();
                            deviceHV.Value = deviceHardwareVersion;
                            gridView.Cells.Insert(4, deviceHV);

                            DataGridViewTextBoxCell deviceSV = new DataGridViewTextBoxCell();
                            deviceSV.Value = deviceSoftwareVersion;
                            gridView.Cells.Insert(5, deviceSV);

                            DataGridViewTextBoxCell changeStatus = new DataGridViewTextBoxCell();
                            Version firmwareVersion, deviceVersion;
                            int result = Version.TryParse(firmwareSoftwareVersion?.TrimStart('V'), out firmwareVersion) && Version.TryParse(deviceSoftwareVersion?.TrimStart('V'), out deviceVersion)
                                ? firmwareVersion.CompareTo(deviceVersion)
                                : string.Compare(firmwareSoftwareVersion, deviceSoftwareVersion);
                            if (result < 0)
                            {
                                changeStatus.Value = demotion_Str;
                            }
                            else if (result == 0)
                            {
                                changeStatus.Value = cover_Str;
                            }
                            else
                            {
                                changeStatus.Value = upgrade_Str;
                            }
                            gridView.Cells.Insert(6, changeStatus);
                            dataGridView.Rows.Add(gridView);
                        }
                    }
            }
            #endregion
            dataGridView.ResumeLayout(true);
            ResumeLayout(true);
            ShieldEvent = false;
        }
        #endregion

        #region 关闭界面
        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            LanguageHelper = null;
        }
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数及界面特殊事件处理
        /// </summary>
        public BetchUpgradeFirmwareForm()
        {
            ShieldEvent = true;
            InitializeComponent();
            DialogResult = DialogResult.Cancel;
            ShieldEvent = false;
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            JArray deviceIPs = new JArray();
            foreach (DataGridViewRow item in dataGridView.Rows)
            {
                DataGridViewCheckBoxCell checkBoxCell = item.Cells[0] as DataGridViewCheckBoxCell;
                if (checkBoxCell != null)
                {
                    bool value = (bool)checkBoxCell.Value;
                    if (value)
                    {
                        JToken jToken = item.Tag as JToken;
                        if (jToken != null)
                        {
                            deviceIPs.Add(jToken);
                        }
                    }
                }
            }
        
            var firmware = this.Tag as JToken;
            if(deviceIPs.Count > 0)
            {
                firmware["DeviceList"] = deviceIPs;
            }
            else
            {
                firmware["DeviceList"] = null;
            }
            
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// 加载
        /// </summary>
        private void BetchUpgradeFirmwareForm_Load(object sender, EventArgs e)
        {
            RenderUI();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void BetchUpgradeFirmwareForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            CloseUI();
        }

        /// <summary>
        /// 批量升级CheckBox状态改变
        /// </summary>
        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                if (e.ColumnIndex == 0)
                {
                    DataGridViewCheckBoxCell cell = dataGridView.Rows[e.RowIndex].Cells[0] as DataGridViewCheckBoxCell;
                    if (cell != null)
                    {
                        bool value = (bool)cell.Value;
                        if (!value)
                        {
                            if (selectAllCB.Checked == true)
                            {
                                selectAllCB.Checked = false;
                            }
                        }
                    }
                }
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// 全选CheckBox状态改变
        /// </summary>
        private void selectAllCB_CheckedChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                bool isChecked = selectAllCB.Checked;
                foreach (DataGridViewRow item in dataGridView.Rows)
                {
                    DataGridViewCheckBoxCell cell = item.Cells[0] as DataGridViewCheckBoxCell;
                    if (cell != null)
                    {
                        cell.Value = isChecked;
                    }
                } 
                ShieldEvent = false;
            }
        }
        #endregion
    }
}
