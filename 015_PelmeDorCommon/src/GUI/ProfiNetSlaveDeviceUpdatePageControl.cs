/*
 * Editor for a slave device's name, position, IP address and subnet mask, filled from a JToken
 * placed in Tag. RenderUI copies the Tag values into the controls and builds the position list
 * from the current position plus the free positions returned by the server. Check validates the
 * edited fields, shows a message box for the first failure, and returns either null or a new
 * JObject holding the edited values. When the user picks another position, a name ending in "_"
 * plus the original position name gets that suffix swapped for the new one. ShieldEvent keeps the
 * swap from firing while RenderUI fills the combo box.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GUI
{
    [Obsolete]
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetSlaveDeviceUpdatePageControl", Type = typeof(ProfiNetSlaveDeviceUpdatePageControl))]
    public partial class ProfiNetSlaveDeviceUpdatePageControl : UserControl,
        IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region [AppResourceAttribute]
        [AppResourceAttribute]
        public IEventServerClient ServerClient;

        [AppResourceAttribute("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResourceAttribute("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;
        #endregion

        #region 私有变量
        /// <summary>
        /// Translated message texts, filled at the end of RenderUI; Check needs RenderUI to have
        /// run first, or its message boxes show null text.
        /// </summary>
        private string ErrorText;
        private string NameNULLText;
        private string PositionNULLText;
        private string IPAddressNULLText;
        private string IPAddressErrorText;
        private string SubNetMaskNULLText;
        private string SubNetMaskErrorText;
        /// <summary>
        /// Set while RenderUI or the name swap is changing controls, so
        /// positionCBB_SelectedIndexChanged ignores the change events they cause.
        /// </summary>
        private bool ShieldEvent;
        #endregion

        #region 操作接口
        public void RenderUI()
        {
            ShieldEvent = true;
            // Every early exit resets ShieldEvent, otherwise later position changes would stay
            // ignored.
            if (!(this.Tag is JToken jToken))
            {
                ShieldEvent = false;
                return;
            }
            string parentId = jToken.Value<string>("ParentId");
            string pnName = jToken.Value<string>("PNName");
            string positionId = jToken.Value<string>("PositionId");
            string positionName = jToken.Value<string>("PositionName");
            string ipAddress = jToken.Value<string>("IPAddress");
            string subNetMask = jToken.Value<string>("SubNetMask");

            this.nameTB.Text = pnName;

            // The current position goes in as the first row, so it can still be selected even
            // though the server list holds only free positions.
            var positionTable = new DataTable();
            positionTable.Columns.Add("Id");
            positionTable.Columns.Add("Name");

            var positionRow = positionTable.NewRow();
            positionRow["Id"] = positionId;
            positionRow["Name"] = positionName;
            positionTable.Rows.Add(positionRow);

            log.Debug("调用配置模块获取PROFINET从站设备位置列表");
            JArray positionJArray = null;
            // The free positions are requested for the parent id taken from Tag.
            this.ServerClient.CreateRequest("/Config/ProfiNet/Slave/Device/GetFreePositionList", parentId)
                .Success(positionListObject =>
                {
                    log.Debug("配置模块成功获取PROFINET从站设备位置列表");
                    positionJArray = positionListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "配置模块未能成功获取PROFINET从站设备位置列表");
                })
                .Request();
            // positionJArray is read directly after Request(); on an error, or on a result that is
            // not a JArray, only the current position row is offered.
            if (positionJArray != null && positionJArray.Count >= 1)
            {
                foreach (var item in positionJArray)
                {
                    var deviceId = item.Value<string>("Id");
                    var deviceName = item.Value<string>("Name");
                    var deviceRow = positionTable.NewRow();
                    deviceRow["Id"] = deviceId;
                    deviceRow["Name"] = deviceName;
                    positionTable.Rows.Add(deviceRow);
                }
            }

            this.positionCBB.DisplayMember = "Name";
            this.positionCBB.ValueMember = "Id";
            // DisplayMember and ValueMember are set before DataSource, and SelectedValue
            // afterwards, so the original position is shown as selected.
            this.positionCBB.DataSource = positionTable;
            this.positionCBB.SelectedValue = positionId;

            this.ipTB.Text = ipAddress;
            this.subNetMaskTB.Text = subNetMask;


            this.ErrorText = this.LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
            this.NameNULLText = this.LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.NameNULL}");
            this.PositionNULLText = this.LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.PositionNULL}");
            this.IPAddressNULLText = this.LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.IPAddressNULL}");
            this.IPAddressErrorText = this.LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.IPAddressError}");
            this.SubNetMaskNULLText = this.LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.SubNetMaskNULL}");
            this.SubNetMaskErrorText = this.LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.SubNetMaskError}");
            ShieldEvent = false;
        }
        #endregion

        public ProfiNetSlaveDeviceUpdatePageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns null, after a message box owned by the top of the GUI stack, on the first failed
        /// check in this order: name, position, IP empty, IP format, mask empty, mask format.
        /// </summary>
        public JToken Check()
        {
            JToken jToken = null;
            if (!(this.Tag is JToken jTokenOld))
            {
                return jToken;
            }
            // The device id comes unchanged from Tag; it is the only output field that cannot be
            // edited here.
            var id = jTokenOld.Value<string>("Id");

            string name = this.nameTB.Text.Trim();
            var positionDataRowView = this.positionCBB.SelectedItem as DataRowView;

            string ipAddress = this.ipTB.Text.Trim();
            string subNetMask = this.subNetMaskTB.Text.Trim();
            #region 检验数据
            if (string.IsNullOrEmpty(name))
            {
                MessageBox.Show(this.GUIStack.Peek(), this.NameNULLText, this.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return jToken;
            }
            if (positionDataRowView == null)
            {
                MessageBox.Show(this.GUIStack.Peek(), this.PositionNULLText, this.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return jToken;
            }
            if (string.IsNullOrEmpty(ipAddress))
            {
                MessageBox.Show(this.GUIStack.Peek(), this.IPAddressNULLText, this.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return jToken;
            }
            Regex ipAddressRegex = new Regex(@"^((25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))$");
            if (!ipAddressRegex.IsMatch(ipAddress))
            {
                MessageBox.Show(this.GUIStack.Peek(), this.IPAddressErrorText, this.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return jToken;
            }
            if (string.IsNullOrEmpty(subNetMask))
            {
                MessageBox.Show(this.GUIStack.Peek(), this.SubNetMaskNULLText, this.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return jToken;
            }
            // The subnet mask is checked with the same pattern, so only its dotted-quad form is
            // tested.
            if (!ipAddressRegex.IsMatch(subNetMask))
            {
                MessageBox.Show(this.GUIStack.Peek(), this.SubNetMaskErrorText, this.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return jToken;
            }
            #endregion
            string versionControllerId = positionDataRowView["Id"].ToString();
            string newVersionName = positionDataRowView["Name"].ToString();

            // The keys here differ from those read in RenderUI: the Tag "Id" is written as
            // "DeviceId", and no "ParentId" is included.
            jToken = new JObject();
            jToken["DeviceId"] = id;
            jToken["PNName"] = name;
            jToken["PositionId"] = versionControllerId;
            jToken["PositionName"] = newVersionName;
            jToken["IPAddress"] = ipAddress;
            jToken["SubNetMask"] = subNetMask;

            return jToken;
        }

        /// <summary>
        /// Only drops the injected references; no controls are disposed here.
        /// </summary>
        public void CloseUI()
        {
            this.GUIStack = null;
            this.LanguageHelper = null;
            this.ServerClient = null;
        }

        /// <summary>
        /// Changes made in code while ShieldEvent is set are skipped, and the handler sets the flag
        /// itself so its own write to nameTB cannot re-enter.
        /// </summary>
        private void positionCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }
            ShieldEvent = true;
            if (!(this.Tag is JToken jTokenOld))
            {
                ShieldEvent = false;
                return;
            }

            string name = this.nameTB.Text.Trim();
            // The suffix compared is always the original position from Tag, not the previous
            // selection; after one swap, the name no longer ends with it and further changes leave
            // the name alone.
            string positionName = jTokenOld.Value<string>("PositionName");
            #region 名称和位置变动检查
            if (string.IsNullOrEmpty(positionName))
            {
                ShieldEvent = false;
                return;
            }
            if (string.IsNullOrEmpty(name))
            {
                ShieldEvent = false;
                return;
            }
            StringBuilder positionNameSB = new StringBuilder("_");
            positionNameSB.Append(positionName);
            string positionNameValue = positionNameSB.ToString();
            // Example: name "Dev_Slot1" with original position "Slot1" and new choice "Slot3"
            // becomes "Dev_Slot3"; a name without the "_Slot1" ending is left unchanged.
            if (name.EndsWith(positionNameValue))
            {
                if (!(this.positionCBB.SelectedItem is DataRowView positionDataRowView))
                {
                    ShieldEvent = false;
                    return;
                }

                string newPositionName = positionDataRowView["Name"].ToString();
                var strBulider = new StringBuilder("_");
                strBulider.Append(newPositionName);
                string newPositionNameValue = strBulider.ToString();
                // Replace swaps every occurrence, not only the ending: "A_Slot1_Slot1" becomes
                // "A_Slot3_Slot3".
                name = name.Replace(positionNameValue, newPositionNameValue);
                this.nameTB.Text = name;
            }
            #endregion
            ShieldEvent = false;
        }
    }
}
