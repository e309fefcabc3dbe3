/*
 * Shows one PROFINET slave device, taken from a JToken placed in Tag, and lets the user edit its
 * name, position, IP address and subnet mask. RenderUI must run first. It fills the fields and
 * builds the position list from the device's own position plus the list fetched from the server.
 * It also stores the name suffix and loads the translated error texts.
 * positionCBB_SelectedIndexChanged uses OldSuffixName, shared with RenderUI, to swap the
 * "_position" ending of the name when the position changes. Check returns either null, after
 * showing an error, or a JObject of the edited values.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "ProfiNetSlaveDevice2UpdatePageControl", Type = typeof(ProfiNetSlaveDevice2UpdatePageControl))]
    public class ProfiNetSlaveDevice2UpdatePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Used only by RenderUI, to trace the position-list request and its failure.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These three public fields must be assigned before use. RenderUI dereferences
        /// ServerClient and LanguageHelper, and Check dereferences GUIStack, all without null
        /// checks.
        /// </summary>
        [AppResource] public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")] public ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")] public IGUIStack GUIStack;

        public ProfiNetSlaveDevice2UpdatePageControl()
        {
            // Builds the controls and subscribes positionCBB_SelectedIndexChanged, so that handler
            // can fire as soon as the combo box gets data.
            InitializeComponent();
        }

        #region init UI at here

        /// <summary> 旧的后缀名称 </summary>
        private string OldSuffixName;

        /// <summary> 错误 </summary>
        private string ErrorText;

        /// <summary> 姓名为NULL </summary>
        private string NameNULLText;

        /// <summary> 位置为NULL </summary>
        private string PositionNULLText;

        /// <summary> 设备IP地址为NULL </summary>
        private string IPAddressNULLText;

        /// <summary> 设备IP地址格式有误 </summary>
        private string IPAddressErrorText;

        /// <summary> 设备子网掩码为NULL </summary>
        private string SubNetMaskNULLText;

        /// <summary> 设备子网掩码格式有误 </summary>
        private string SubNetMaskErrorText;

        /// <summary> 屏蔽的事件 </summary>
        private bool ShieldEvent;

        public void RenderUI()
        {
            // Raised before the combo box is bound, because setting DataSource and SelectedValue
            // fires SelectedIndexChanged. Without it, the handler would rewrite the name while
            // OldSuffixName still holds an older value.
            ShieldEvent = true; // 屏蔽事件

            var detailsJToken = this.Tag as JToken;
            if (detailsJToken == null)
            {
                // Every early exit must clear the flag, or the position handler would stay muted
                // for the life of the control.
                ShieldEvent = false; // 取消屏蔽事件
                return; // 如果JToken为NULL，那么直接退出
            }

            // ParentId, not the device Id, is what the position request is keyed on. Check later
            // reads "Id" for the result.
            var ParentId = detailsJToken.Value<string>("ParentId"); // 设备ID（不可编辑）
            var PNName = detailsJToken.Value<string>("PNName"); // 设备名称
            var PositionId = detailsJToken.Value<string>("PositionId"); // 设备位置ID
            var PositionName = detailsJToken.Value<string>("PositionName"); // 设备位置名称
            var IPAddress = detailsJToken.Value<string>("IPAddress"); // 设备IP地址
            var SubNetMask = detailsJToken.Value<string>("SubNetMask"); // 设备子网掩码

            var HardwareRelease = detailsJToken.Value<string>("HardwareRelease"); // 硬件版本
            var SoftwareRelease = detailsJToken.Value<string>("SoftwareRelease"); // 软件版本
            var SerialNumber = detailsJToken.Value<string>("SerialNumber"); // 唯一序列号
            var FileName = detailsJToken.Value<string>("FileName"); // GSD文件名
            var GSDInfo = detailsJToken.Value<string>("GSDInfo"); // GSD文件扩展信息

            nameTB.Text = PNName;

            // The device's current position is added as the first row so it is always in the list
            // and can be preselected, whatever the server returns.
            var dataTable = new DataTable();
            dataTable.Columns.Add("Id");
            dataTable.Columns.Add("Name");

            var dataRow = dataTable.NewRow();
            dataRow["Id"] = PositionId;
            dataRow["Name"] = PositionName;
            dataTable.Rows.Add(dataRow);

            // The do/while(false) block lets a failed or empty request break out. Binding below
            // still runs with just the current position.
            do
            {
                log.Debug("调用配置模块获取PROFINET从站设备位置列表");
                JArray positionJArray = null;
                // positionJArray is read right after Request() returns. The code therefore relies
                // on the Success callback having run by then. On error or a non-array reply, the
                // variable stays null.
                ServerClient.CreateRequest("/Config/ProfiNet/Slave/Device/GetFreePositionList", ParentId)
                    .Success(positionListObject =>
                    {
                        log.Debug("配置模块成功获取PROFINET从站设备位置列表");
                        positionJArray = positionListObject as JArray; // 获取设备服务模块的返回值
                    }).Error(ex =>
                    {
                        log.Error(ex, "配置模块未能成功获取PROFINET从站设备位置列表");
                    }).Request();
                if (positionJArray == null)
                {
                    break; // 如果result是null，那么代表HTTP请求发生错误
                }

                if (positionJArray.Count < 1)
                {
                    break; // 如果没有空闲位置，那么跳过
                }

                // Each server entry must carry "Id" and "Name". A missing key gives a null cell.
                foreach (var positionJToken in positionJArray)
                {
                    var positionId = positionJToken.Value<string>("Id");
                    var positionName = positionJToken.Value<string>("Name");

                    var positionDataRow = dataTable.NewRow();
                    positionDataRow["Id"] = positionId;
                    positionDataRow["Name"] = positionName;
                    dataTable.Rows.Add(positionDataRow);
                }
            } while (false);

            positionCBB.DisplayMember = "Name";
            positionCBB.ValueMember = "Id";
            positionCBB.DataSource = dataTable;
            // Selecting by value picks the first row whose Id equals PositionId, which is the row
            // added above.
            positionCBB.SelectedValue = PositionId;

            ipTB.Text = IPAddress;
            subNetMaskTB.Text = SubNetMask;
            hardwareReleaseTB.Text = HardwareRelease;
            softwareReleaseTB.Text = SoftwareRelease;
            serialNumberTB.Text = SerialNumber;
            gsdTB.Text = FileName;
            infoRTB.Text = GSDInfo;

            // Example: PositionName "Slot3" gives "_Slot3". A null PositionName appends nothing
            // and gives "_". This seeds the suffix the position handler later looks for at the end
            // of the name.
            var SuffixBuilder = new StringBuilder("_");
            SuffixBuilder.Append(PositionName);
            OldSuffixName = SuffixBuilder.ToString(); // 保存到旧的后缀名称

            // The texts are translated here, not in Check. If Check ran before RenderUI, its
            // message boxes would show null text.
            ErrorText = LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
            NameNULLText = LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.NameNULL}");
            PositionNULLText = LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.PositionNULL}");
            IPAddressNULLText = LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.IPAddressNULL}");
            IPAddressErrorText = LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.IPAddressError}");
            SubNetMaskNULLText = LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.SubNetMaskNULL}");
            SubNetMaskErrorText = LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.SubNetMaskError}");

            ShieldEvent = false; // 取消屏蔽事件
        }

        #endregion

        public void CloseUI()
        {
            // After this, RenderUI or Check would throw on the nulled references. The control is
            // meant to be used no further.
            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
            OldSuffixName = null;
        }

        /// <summary> 检查UI上的数据 </summary>
        public JToken Check()
        {
            // Null signals "no Tag or invalid input". A caller can only tell these apart by
            // whether a message box appeared.
            JToken result = null;

            var detailsJToken = this.Tag as JToken;
            if (detailsJToken == null)
            {
                return result; // 如果JToken为NULL，那么直接退出
            }

            var deviceId = detailsJToken.Value<string>("Id");
            var pnName = nameTB.Text.Trim();
            // SelectedItem is a DataRowView because the DataSource is a DataTable. It is null only
            // when nothing is selected.
            var selectedItemDataRowView = positionCBB.SelectedItem as DataRowView; // 实例化被CBB选中的行
            var iPAddress = ipTB.Text.Trim();
            var subNetMask = subNetMaskTB.Text.Trim();

            // 检查有没有填写名称
            if (string.IsNullOrEmpty(pnName))
            {
                // GUIStack.Peek() supplies the owner window. Checks run in field order, and only
                // the first failure is shown.
                MessageBox.Show(GUIStack.Peek(), NameNULLText, ErrorText, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return result; // 如果pnName为空或NULL，那么直接退出
            }

            // 检查有没有填写位置参数
            if (selectedItemDataRowView == null)
            {
                MessageBox.Show(GUIStack.Peek(), PositionNULLText, ErrorText, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return result; // 如果selectedItemDataRowView为NULL，那么直接退出
            }

            // 检查有没有填写设备IP地址
            if (string.IsNullOrEmpty(iPAddress))
            {
                MessageBox.Show(GUIStack.Peek(), IPAddressNULLText, ErrorText, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return result; // 如果iPAddress为空或NULL，那么直接退出
            }

            var ipAddressRegex =
                @"^((25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))$"; // 定义一个用于检查字符串是否匹配IP地址规则的规则模版
            var ipAddressRegexObject = new Regex(ipAddressRegex); // 实例化正则表达式

            // 检查iPAddress是否匹配正则表达式模版
            if (!ipAddressRegexObject.IsMatch(iPAddress))
            {
                MessageBox.Show(GUIStack.Peek(), IPAddressErrorText, ErrorText, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return result; // 如果iPAddress不匹配正则表达式模版，那么直接退出
            }

            // 检查有没有填写子网掩码
            if (string.IsNullOrEmpty(subNetMask))
            {
                MessageBox.Show(GUIStack.Peek(), SubNetMaskNULLText, ErrorText, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return result; // 如果subNetMask为空或NULL，那么直接退出
            }

            // 检查subNetMask是否匹配正则表达式模版
            if (!ipAddressRegexObject.IsMatch(subNetMask))
            {
                MessageBox.Show(GUIStack.Peek(), SubNetMaskErrorText, ErrorText, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return result; // 如果subNetMask不匹配正则表达式模版，那么直接退出
            }

            // A null cell is stored as DBNull, whose ToString gives an empty string rather than
            // throwing.
            var positionId = selectedItemDataRowView["Id"].ToString(); // 实例化位置ID
            var positionName = selectedItemDataRowView["Name"].ToString(); // 实例化位置名称

            // DeviceId comes from the original Tag, not from the UI. The other values are the
            // trimmed control texts.
            result = new JObject
            {
                ["DeviceId"] = deviceId,
                ["PNName"] = pnName,
                ["PositionId"] = positionId,
                ["PositionName"] = positionName,
                ["IPAddress"] = iPAddress,
                ["SubNetMask"] = subNetMask
            };

            return result;
        }

        private void positionCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This is true while RenderUI binds the list, and while this handler itself runs.
            if (ShieldEvent)
            {
                return; // 如果屏蔽任何UI事件那么退出
            }

            ShieldEvent = true; // 屏蔽任何UI事件

            var detailsJToken = this.Tag as JToken;
            if (detailsJToken == null)
            {
                ShieldEvent = false; // 取消屏蔽任何UI事件
                return; // 如果JToken为NULL，那么直接退出
            }

            var selectedItem = positionCBB.SelectedItem as DataRowView;
            if (selectedItem == null)
            {
                ShieldEvent = false; // 取消屏蔽任何UI事件
                return; // 如果selectedItem为NULL，那么直接退出
            }

            var positionName = selectedItem["Name"].ToString();
            var pnName = nameTB.Text.Trim();

            // An empty name is rebuilt from DNSCompatibleName plus the new suffix. Example: "dev"
            // with position "Slot2" gives "dev_Slot2". A missing DNSCompatibleName leaves only
            // "_Slot2".
            if (string.IsNullOrEmpty(pnName))
            {
                var SuffixBuilder = new StringBuilder("_");
                SuffixBuilder.Append(positionName);
                var NewSuffixName = SuffixBuilder.ToString(); // 新的后缀名称
                var DNSCompatibleName = detailsJToken.Value<string>("DNSCompatibleName"); // DNS兼容模式名称
                var dnsNameBuilder = new StringBuilder(DNSCompatibleName);
                dnsNameBuilder.Append(NewSuffixName);
                var dnsPnName = dnsNameBuilder.ToString(); // 拼接后名称
                nameTB.Text = dnsPnName; // 显示新PN名称

                OldSuffixName = NewSuffixName; // 更新后缀
                ShieldEvent = false; // 取消屏蔽任何UI事件
                return; // 操作完成后直接退出
            }

            // With no recorded suffix there is nothing to replace, so a typed name is left
            // untouched.
            if (string.IsNullOrEmpty(OldSuffixName))
            {
                ShieldEvent = false; // 取消屏蔽任何UI事件
                return; // 如果旧的后缀为空或NULL，那么直接退出
            }

            // The swap happens only if the name still ends with the suffix this page last applied.
            // A name the user changed at the end is kept as typed.
            if (!pnName.EndsWith(OldSuffixName))
            {
                ShieldEvent = false; // 取消屏蔽任何UI事件
                return; // 如果PNName的后缀不等于已有后缀，那么直接退出
            }

            // Example: name "dev_Slot2" with old suffix "_Slot2" (length 6). 9 - 6 = 3, so
            // prevName is "dev". Choosing "Slot5" yields "dev_Slot5".
            var oldSuffixLength = OldSuffixName.Length; // 旧的后缀名称长度
            var pnNameLength = pnName.Length; // PN名称名称长度
            var nameLength = pnNameLength - oldSuffixLength; // 除去后缀的名称长度
            var prevName = pnName.Substring(0, nameLength); // 除去旧的后缀的PN名称

            var NewSuffixBuilder = new StringBuilder("_");
            NewSuffixBuilder.Append(positionName);
            var newSuffixName = NewSuffixBuilder.ToString(); // 新的后缀名称

            var pnNameBuilder = new StringBuilder(prevName);
            pnNameBuilder.Append(newSuffixName);
            var newPnName = pnNameBuilder.ToString(); // 拼接后名称
            nameTB.Text = newPnName; // 显示新PN名称

            // The suffix is updated so the next change strips the one just applied, not the
            // original.
            OldSuffixName = newSuffixName; // 更新后缀
            ShieldEvent = false; // 取消屏蔽任何UI事件
        }

        #region Component Designer generated code

        /// <summary>
        /// Holds designer components for disposal. No code here ever adds to it, so it stays null
        /// unless the designer assigns it.
        /// </summary>
        private IContainer components = null;

        private Label nameLB;
        private TextBox nameTB;
        private Label positionLB;
        private ComboBox positionCBB;
        private Label ipLB;
        /// <summary>
        /// IPAddressBox comes from an imported library. Check only reads its Text, which it trims
        /// and matches against the IP pattern.
        /// </summary>
        private IPAddressBox ipTB;
        private Label subNetMaskLB;
        private IPAddressBox subNetMaskTB;
        private TableLayoutPanel centerTLP;
        private TableLayoutPanel topTLP;
        private Panel topPanel;
        private Panel bottomTMP;
        private TableLayoutPanel bottomTLP;
        private Panel nameLPPanel;
        private Panel nameTBPanel;
        private Panel positionLBPanel;
        private Panel positionTBPanel;
        private Panel ipLBPanel;
        private Panel ipTBPanel;
        private Panel subNetMaskLBPanel;
        private Panel subNetMaskTBPanel;
        private Panel hardwareReleaseLBPanel;
        private Panel hardwareReleaseTBPanel;
        private Panel softwareReleaseLBPanel;
        private Panel softwareReleaseTBPanel;
        private Panel serialNumberLBPanel;
        private Panel serialNumberTBPanel;
        private Panel gsdLBPanel;
        private Panel gsdTBPanel;
        private Panel infoLBPanel;
        private Panel infoTBPanel;
        private Label hardwareReleaseLB;
        private TextBox hardwareReleaseTB;
        private Label softwareReleaseLB;
        private TextBox softwareReleaseTB;
        private Label serialNumberLB;
        private TextBox serialNumberTB;
        private Label gsdLB;
        private TextBox gsdTB;
        private Label infoLB;
        private RichTextBox infoRTB;

        /// <summary>
        /// Releases the components container, if any, before base disposal of the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out two grids: a top 2-by-4 grid of the editable name, position, IP and mask, and a
        /// bottom 5-row grid of read-only release, serial, GSD and info fields. Layout is suspended
        /// while children are added. The name box has shortcuts disabled. The position list uses
        /// DropDownList style, so only listed items can be chosen and SelectedItem stays a
        /// DataRowView.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ProfiNetSlaveDevice2UpdatePageControl));
            nameLB = new Label();
            nameTB = new TextBox();
            positionLB = new Label();
            positionCBB = new ComboBox();
            ipLB = new Label();
            ipTB = new IPAddressBox();
            subNetMaskLB = new Label();
            subNetMaskTB = new IPAddressBox();
            centerTLP = new TableLayoutPanel();
            topPanel = new Panel();
            topTLP = new TableLayoutPanel();
            nameLPPanel = new Panel();
            nameTBPanel = new Panel();
            positionLBPanel = new Panel();
            positionTBPanel = new Panel();
            ipLBPanel = new Panel();
            ipTBPanel = new Panel();
            subNetMaskLBPanel = new Panel();
            subNetMaskTBPanel = new Panel();
            bottomTMP = new Panel();
            bottomTLP = new TableLayoutPanel();
            hardwareReleaseLBPanel = new Panel();
            hardwareReleaseLB = new Label();
            hardwareReleaseTBPanel = new Panel();
            hardwareReleaseTB = new TextBox();
            softwareReleaseLBPanel = new Panel();
            softwareReleaseLB = new Label();
            softwareReleaseTBPanel = new Panel();
            softwareReleaseTB = new TextBox();
            serialNumberLBPanel = new Panel();
            serialNumberLB = new Label();
            serialNumberTBPanel = new Panel();
            serialNumberTB = new TextBox();
            gsdLBPanel = new Panel();
            gsdLB = new Label();
            gsdTBPanel = new Panel();
            gsdTB = new TextBox();
            infoLBPanel = new Panel();
            infoLB = new Label();
            infoTBPanel = new Panel();
            infoRTB = new RichTextBox();
            centerTLP.SuspendLayout();
            topPanel.SuspendLayout();
            topTLP.SuspendLayout();
            nameLPPanel.SuspendLayout();
            nameTBPanel.SuspendLayout();
            positionLBPanel.SuspendLayout();
            positionTBPanel.SuspendLayout();
            ipLBPanel.SuspendLayout();
            ipTBPanel.SuspendLayout();
            subNetMaskLBPanel.SuspendLayout();
            subNetMaskTBPanel.SuspendLayout();
            bottomTMP.SuspendLayout();
            bottomTLP.SuspendLayout();
            hardwareReleaseLBPanel.SuspendLayout();
            hardwareReleaseTBPanel.SuspendLayout();
            softwareReleaseLBPanel.SuspendLayout();
            softwareReleaseTBPanel.SuspendLayout();
            serialNumberLBPanel.SuspendLayout();
            serialNumberTBPanel.SuspendLayout();
            gsdLBPanel.SuspendLayout();
            gsdTBPanel.SuspendLayout();
            infoLBPanel.SuspendLayout();
            infoTBPanel.SuspendLayout();
            SuspendLayout();
            // 
            // nameLB
            // 
            resources.ApplyResources(nameLB, "nameLB");
            nameLB.Name = "nameLB";
            // 
            // nameTB
            // 
            resources.ApplyResources(nameTB, "nameTB");
            nameTB.Name = "nameTB";
            nameTB.ShortcutsEnabled = false;
            // 
            // positionLB
            // 
            resources.ApplyResources(positionLB, "positionLB");
            positionLB.Name = "positionLB";
            // 
            // positionCBB
            // 
            resources.ApplyResources(positionCBB, "positionCBB");
            positionCBB.DropDownStyle = ComboBoxStyle.DropDownList;
            positionCBB.FormattingEnabled = true;
            positionCBB.Name = "positionCBB";
            positionCBB.SelectedIndexChanged += positionCBB_SelectedIndexChanged;
            // 
            // ipLB
            // 
            resources.ApplyResources(ipLB, "ipLB");
            ipLB.Name = "ipLB";
            // 
            // ipTB
            // 
            resources.ApplyResources(ipTB, "ipTB");
            ipTB.AllowInternalTab = false;
            ipTB.AutoHeight = true;
            ipTB.BackColor = SystemColors.Window;
            ipTB.BorderStyle = BorderStyle.Fixed3D;
            ipTB.Cursor = Cursors.IBeam;
            ipTB.Name = "ipTB";
            ipTB.ReadOnly = false;
            // 
            // subNetMaskLB
            // 
            resources.ApplyResources(subNetMaskLB, "subNetMaskLB");
            subNetMaskLB.Name = "subNetMaskLB";
            // 
            // subNetMaskTB
            // 
            resources.ApplyResources(subNetMaskTB, "subNetMaskTB");
            subNetMaskTB.AllowInternalTab = false;
            subNetMaskTB.AutoHeight = true;
            subNetMaskTB.BackColor = SystemColors.Window;
            subNetMaskTB.BorderStyle = BorderStyle.Fixed3D;
            subNetMaskTB.Cursor = Cursors.IBeam;
            subNetMaskTB.Name = "subNetMaskTB";
            subNetMaskTB.ReadOnly = false;
            // 
            // centerTLP
            // 
            resources.ApplyResources(centerTLP, "centerTLP");
            centerTLP.Controls.Add(topPanel, 0, 0);
            centerTLP.Controls.Add(bottomTMP, 0, 1);
            centerTLP.Name = "centerTLP";
            // 
            // topPanel
            // 
            resources.ApplyResources(topPanel, "topPanel");
            topPanel.Controls.Add(topTLP);
            topPanel.Name = "topPanel";
            // 
            // topTLP
            // 
            resources.ApplyResources(topTLP, "topTLP");
            topTLP.Controls.Add(nameLPPanel, 0, 0);
            topTLP.Controls.Add(nameTBPanel, 1, 0);
            topTLP.Controls.Add(positionLBPanel, 2, 0);
            topTLP.Controls.Add(positionTBPanel, 3, 0);
            topTLP.Controls.Add(ipLBPanel, 0, 1);
            topTLP.Controls.Add(ipTBPanel, 1, 1);
            topTLP.Controls.Add(subNetMaskLBPanel, 2, 1);
            topTLP.Controls.Add(subNetMaskTBPanel, 3, 1);
            topTLP.Name = "topTLP";
            // 
            // nameLPPanel
            // 
            resources.ApplyResources(nameLPPanel, "nameLPPanel");
            nameLPPanel.Controls.Add(nameLB);
            nameLPPanel.Name = "nameLPPanel";
            // 
            // nameTBPanel
            // 
            resources.ApplyResources(nameTBPanel, "nameTBPanel");
            nameTBPanel.Controls.Add(nameTB);
            nameTBPanel.Name = "nameTBPanel";
            // 
            // positionLBPanel
            // 
            resources.ApplyResources(positionLBPanel, "positionLBPanel");
            positionLBPanel.Controls.Add(positionLB);
            positionLBPanel.Name = "positionLBPanel";
            // 
            // positionTBPanel
            // 
            resources.ApplyResources(positionTBPanel, "positionTBPanel");
            positionTBPanel.Controls.Add(positionCBB);
            positionTBPanel.Name = "positionTBPanel";
            // 
            // ipLBPanel
            // 
            resources.ApplyResources(ipLBPanel, "ipLBPanel");
            ipLBPanel.Controls.Add(ipLB);
            ipLBPanel.Name = "ipLBPanel";
            // 
            // ipTBPanel
            // 
            resources.ApplyResources(ipTBPanel, "ipTBPanel");
            ipTBPanel.Controls.Add(ipTB);
            ipTBPanel.Name = "ipTBPanel";
            // 
            // subNetMaskLBPanel
            // 
            resources.ApplyResources(subNetMaskLBPanel, "subNetMaskLBPanel");
            subNetMaskLBPanel.Controls.Add(subNetMaskLB);
            subNetMaskLBPanel.Name = "subNetMaskLBPanel";
            // 
            // subNetMaskTBPanel
            // 
            resources.ApplyResources(subNetMaskTBPanel, "subNetMaskTBPanel");
            subNetMaskTBPanel.Controls.Add(subNetMaskTB);
            subNetMaskTBPanel.Name = "subNetMaskTBPanel";
            // 
            // bottomTMP
            // 
            resources.ApplyResources(bottomTMP, "bottomTMP");
            bottomTMP.Controls.Add(bottomTLP);
            bottomTMP.Name = "bottomTMP";
            // 
            // bottomTLP
            // 
            resources.ApplyResources(bottomTLP, "bottomTLP");
            bottomTLP.Controls.Add(hardwareReleaseLBPanel, 0, 0);
            bottomTLP.Controls.Add(hardwareReleaseTBPanel, 1, 0);
            bottomTLP.Controls.Add(softwareReleaseLBPanel, 0, 1);
            bottomTLP.Controls.Add(softwareReleaseTBPanel, 1, 1);
            bottomTLP.Controls.Add(serialNumberLBPanel, 0, 2);
            bottomTLP.Controls.Add(serialNumberTBPanel, 1, 2);
            bottomTLP.Controls.Add(gsdLBPanel, 0, 3);
            bottomTLP.Controls.Add(gsdTBPanel, 1, 3);
            bottomTLP.Controls.Add(infoLBPanel, 0, 4);
            bottomTLP.Controls.Add(infoTBPanel, 1, 4);
            bottomTLP.Name = "bottomTLP";
            // 
            // hardwareReleaseLBPanel
            // 
            resources.ApplyResources(hardwareReleaseLBPanel, "hardwareReleaseLBPanel");
            hardwareReleaseLBPanel.Controls.Add(hardwareReleaseLB);
            hardwareReleaseLBPanel.Name = "hardwareReleaseLBPanel";
            // 
            // hardwareReleaseLB
            // 
            resources.ApplyResources(hardwareReleaseLB, "hardwareReleaseLB");
            hardwareReleaseLB.Name = "hardwareReleaseLB";
            // 
            // hardwareReleaseTBPanel
            // 
            resources.ApplyResources(hardwareReleaseTBPanel, "hardwareReleaseTBPanel");
            hardwareReleaseTBPanel.Controls.Add(hardwareReleaseTB);
            hardwareReleaseTBPanel.Name = "hardwareReleaseTBPanel";
            // 
            // hardwareReleaseTB
            // 
            resources.ApplyResources(hardwareReleaseTB, "hardwareReleaseTB");
            hardwareReleaseTB.Name = "hardwareReleaseTB";
            hardwareReleaseTB.ReadOnly = true;
            // 
            // softwareReleaseLBPanel
            // 
            resources.ApplyResources(softwareReleaseLBPanel, "softwareReleaseLBPanel");
            softwareReleaseLBPanel.Controls.Add(softwareReleaseLB);
            softwareReleaseLBPanel.Name = "softwareReleaseLBPanel";
            // 
            // softwareReleaseLB
            // 
            resources.ApplyResources(softwareReleaseLB, "softwareReleaseLB");
            softwareReleaseLB.Name = "softwareReleaseLB";
            // 
            // softwareReleaseTBPanel
            // 
            resources.ApplyResources(softwareReleaseTBPanel, "softwareReleaseTBPanel");
            softwareReleaseTBPanel.Controls.Add(softwareReleaseTB);
            softwareReleaseTBPanel.Name = "softwareReleaseTBPanel";
            // 
            // softwareReleaseTB
            // 
            resources.ApplyResources(softwareReleaseTB, "softwareReleaseTB");
            softwareReleaseTB.Name = "softwareReleaseTB";
            softwareReleaseTB.ReadOnly = true;
            // 
            // serialNumberLBPanel
            // 
            resources.ApplyResources(serialNumberLBPanel, "serialNumberLBPanel");
            serialNumberLBPanel.Controls.Add(serialNumberLB);
            serialNumberLBPanel.Name = "serialNumberLBPanel";
            // 
            // serialNumberLB
            // 
            resources.ApplyResources(serialNumberLB, "serialNumberLB");
            serialNumberLB.Name = "serialNumberLB";
            // 
            // serialNumberTBPanel
            // 
            resources.ApplyResources(serialNumberTBPanel, "serialNumberTBPanel");
            serialNumberTBPanel.Controls.Add(serialNumberTB);
            serialNumberTBPanel.Name = "serialNumberTBPanel";
            // 
            // serialNumberTB
            // 
            resources.ApplyResources(serialNumberTB, "serialNumberTB");
            serialNumberTB.Name = "serialNumberTB";
            serialNumberTB.ReadOnly = true;
            // 
            // gsdLBPanel
            // 
            resources.ApplyResources(gsdLBPanel, "gsdLBPanel");
            gsdLBPanel.Controls.Add(gsdLB);
            gsdLBPanel.Name = "gsdLBPanel";
            // 
            // gsdLB
            // 
            resources.ApplyResources(gsdLB, "gsdLB");
            gsdLB.Name = "gsdLB";
            // 
            // gsdTBPanel
            // 
            resources.ApplyResources(gsdTBPanel, "gsdTBPanel");
            gsdTBPanel.Controls.Add(gsdTB);
            gsdTBPanel.Name = "gsdTBPanel";
            // 
            // gsdTB
            // 
            resources.ApplyResources(gsdTB, "gsdTB");
            gsdTB.Name = "gsdTB";
            gsdTB.ReadOnly = true;
            // 
            // infoLBPanel
            // 
            resources.ApplyResources(infoLBPanel, "infoLBPanel");
            infoLBPanel.Controls.Add(infoLB);
            infoLBPanel.Name = "infoLBPanel";
            // 
            // infoLB
            // 
            resources.ApplyResources(infoLB, "infoLB");
            infoLB.Name = "infoLB";
            // 
            // infoTBPanel
            // 
            resources.ApplyResources(infoTBPanel, "infoTBPanel");
            infoTBPanel.Controls.Add(infoRTB);
            infoTBPanel.Name = "infoTBPanel";
            // 
            // infoRTB
            // 
            resources.ApplyResources(infoRTB, "infoRTB");
            infoRTB.Name = "infoRTB";
            infoRTB.ReadOnly = true;
            // 
            // ProfiNetSlaveDevice2UpdatePageControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(centerTLP);
            Name = "ProfiNetSlaveDevice2UpdatePageControl";
            centerTLP.ResumeLayout(false);
            topPanel.ResumeLayout(false);
            topTLP.ResumeLayout(false);
            nameLPPanel.ResumeLayout(false);
            nameLPPanel.PerformLayout();
            nameTBPanel.ResumeLayout(false);
            nameTBPanel.PerformLayout();
            positionLBPanel.ResumeLayout(false);
            positionLBPanel.PerformLayout();
            positionTBPanel.ResumeLayout(false);
            ipLBPanel.ResumeLayout(false);
            ipLBPanel.PerformLayout();
            ipTBPanel.ResumeLayout(false);
            subNetMaskLBPanel.ResumeLayout(false);
            subNetMaskLBPanel.PerformLayout();
            subNetMaskTBPanel.ResumeLayout(false);
            bottomTMP.ResumeLayout(false);
            bottomTLP.ResumeLayout(false);
            hardwareReleaseLBPanel.ResumeLayout(false);
            hardwareReleaseLBPanel.PerformLayout();
            hardwareReleaseTBPanel.ResumeLayout(false);
            hardwareReleaseTBPanel.PerformLayout();
            softwareReleaseLBPanel.ResumeLayout(false);
            softwareReleaseLBPanel.PerformLayout();
            softwareReleaseTBPanel.ResumeLayout(false);
            softwareReleaseTBPanel.PerformLayout();
            serialNumberLBPanel.ResumeLayout(false);
            serialNumberLBPanel.PerformLayout();
            serialNumberTBPanel.ResumeLayout(false);
            serialNumberTBPanel.PerformLayout();
            gsdLBPanel.ResumeLayout(false);
            gsdLBPanel.PerformLayout();
            gsdTBPanel.ResumeLayout(false);
            gsdTBPanel.PerformLayout();
            infoLBPanel.ResumeLayout(false);
            infoLBPanel.PerformLayout();
            infoTBPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
