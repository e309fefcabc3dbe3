/*
 * Shows a page for adding or editing one PROFINET slave device under a parent taken from the
 * control's Tag. RenderUI fills the position list from a config request and the GSD list from the
 * Tag's DeviceGroup, then sets or builds the device name. Check reads the inputs back: it shows an
 * error box and returns null at the first missing one, or returns a JObject describing the device.
 * A built name joins the selected GSD's DNS-compatible name and the position name padded to two
 * characters. ShieldEvent stops the position list's change handler from rebuilding the name while
 * RenderUI fills the lists.
 */
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUIAttribute(Name = "ProfiNetSlaveDeviceAddPageControl", Type = typeof(ProfiNetSlaveDeviceAddPageControl))]
	public partial class ProfiNetSlaveDeviceAddPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
	{
        /// <summary>
        /// ServerClient, LanguageHelper and GUIStack are read by RenderUI and Check and nulled by
        /// CloseUI, so they must be assigned before either method is called.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// True while RenderUI refills the lists or while the handler is already rebuilding the
        /// name; the position handler does nothing while it is set, so binding a DataSource or
        /// setting SelectedIndex during rendering does not rebuild the name halfway.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The lists stay empty until RenderUI runs.
        /// </summary>
        public ProfiNetSlaveDeviceAddPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 用户点击“下一步”或“完成”时，调用此方法检查用户的输入
        /// 如果检查成功，返回一个Json对象
        /// 如果检查不通过，返回null，并且提示用户错误原因
        /// </summary>
        /// <returns></returns>
        public JToken Check()
        {
            log.Debug("检查用户的输入是否正确...");
            // Result stays null on every failure path, including when Tag is not a JToken, in
            // which case no message is shown at all.
            JToken Result = null;
            // All four messages are translated up front, even though at most one is shown.
            string Text_ERROR = LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
            string Text_InputNameNULL = LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.NameNULL}");
            string Text_SelectPositionNULL = LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.PositionNULL}");
            string Text_SelectGSDNULL = LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.GSDNULL}");
            // Tag carries the parent's ParentId, IPAddress and SubNetMask, which are copied
            // unchanged into the result; a key missing from Tag becomes a null value there.
            JToken InputData = this.Tag as JToken;
            if (InputData != null)
            {
                // 交换机
                string ParentId = InputData.Value<string>("ParentId");
                // 交换机IP
                string HubIPAddress = InputData.Value<string>("IPAddress");
                // 交换机掩码
                string HubSubNetMask = InputData.Value<string>("SubNetMask");
                // PROFINET设备名
                string PNName = nameTB.Text.Trim();
                // The text was trimmed first, so a name made only of spaces counts as empty.
                if (string.IsNullOrEmpty(PNName))
                {
                    // GUIStack.Peek() supplies the owner window for the box; the checks run in the
                    // order name, position, GSD and stop at the first failure.
                    MessageBox.Show(GUIStack.Peek(), Text_InputNameNULL, Text_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // 设备位置ID
                    string PositionId = null;
                    // 设备底座号
                    string Position = null;
                    // Items are DataRowViews because RenderUI binds DataTables; a null selection
                    // means the list was never filled, for example when the position request
                    // returned nothing.
                    DataRowView SelectedPostion = positionCBB.SelectedItem as DataRowView;
                    if (SelectedPostion == null)
                    {
                        MessageBox.Show(GUIStack.Peek(), Text_SelectPositionNULL, Text_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // Id and Name are the columns RenderUI created for the position table.
                        PositionId = SelectedPostion["Id"].ToString();
                        Position = SelectedPostion["Name"].ToString();
                        // GSD唯一ID
                        string GSDId = null;
                        // GSD文件名
                        string GSDFileName = null;
                        DataRowView SelectedGSD = gsdCBB.SelectedItem as DataRowView;
                        if (SelectedGSD == null)
                        {
                            MessageBox.Show(GUIStack.Peek(), Text_SelectGSDNULL, Text_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            // GSDId and FileName are columns of the GSD table built in RenderUI.
                            GSDId = SelectedGSD["GSDId"].ToString();
                            GSDFileName = SelectedGSD["FileName"].ToString();
                            // The result holds ParentId, PNName, FileName, GSDId, PositionId,
                            // PositionName, IPAddress and SubNetMask.
                            Result = new JObject();
                            Result["ParentId"] = ParentId;
                            Result["PNName"] = PNName;
                            Result["FileName"] = GSDFileName;
                            Result["GSDId"] = GSDId;
                            Result["PositionId"] = PositionId;
                            Result["PositionName"] = Position;
                            Result["IPAddress"] = HubIPAddress;
                            Result["SubNetMask"] = HubSubNetMask;
                        }
                    }
                }
            }
            log.Debug("检查完成");
            return Result;
        }

        /// <summary>
        /// 刷新当前设备名称
        /// </summary>
        private void RefreshDeviceName()
        {
            // 判断此页面是用来修改已有设备的，还是作为首页导航添加新设备
            JToken InputData = this.Tag as JToken;
            // A non-empty PNName in Tag means an existing device is being edited, so its name is
            // never overwritten here.
            if (InputData != null)
            {
                string PNName = InputData.Value<string>("PNName");
                if (!string.IsNullOrEmpty(PNName))
                    return;
            }
            // 将GSD名称（格式化为正确格式）和底座号连接为设备名
            DataRowView SelectedGSD = gsdCBB.SelectedItem as DataRowView;
            // No name is built until both a GSD and a position are selected.
            if (SelectedGSD == null) return;
            // 满足同时存在GSD和位置才生成
            DataRowView SelectedPosition = positionCBB.SelectedItem as DataRowView;
            if (SelectedPosition == null) return;
            string GSD = SelectedGSD["DNSCompatibleName"].ToString();
            string Pos = SelectedPosition["Name"].ToString();
            string Position = Pos;
            // 底座条目小于10 将底座编号先补0
            int Length = Pos.Length;
            // Position names shorter than two characters are padded with '0': GSD "abc" with
            // position "3" gives "abc_03", with "12" gives "abc_12", and with an empty name gives
            // "abc_00"; longer names are kept as they are.
            if (Length < 2)
                Position = Pos.PadLeft(2, '0');
            StringBuilder DeviceName = new StringBuilder(GSD);
            DeviceName.Append("_");
            DeviceName.Append(Position);
            string Name = DeviceName.ToString();
            nameTB.Text = Name;
        }

        /// <summary>
        /// Only the position list is wired to this handler in InitializeComponent, so changing the
        /// GSD alone does not rebuild the name.
        /// </summary>
        private void positionCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                // Raising the flag first keeps any change event fired while the name is rebuilt
                // from re-entering this path.
                ShieldEvent = true;
                RefreshDeviceName();
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// After this, Check and RenderUI would dereference null fields, so the page must not be
        /// used again until they are assigned.
        /// </summary>
        public void CloseUI()
        {
            GUIStack = null;
            LanguageHelper = null;
            ServerClient = null;
        }
        public void RenderUI()
        {
            // The flag is raised before DataSource is cleared, because unbinding and rebinding the
            // position list can fire SelectedIndexChanged.
            ShieldEvent = true;
            nameTB.Text = null;
            positionCBB.DataSource = null;
            gsdCBB.DataSource = null;
            JToken InputData = this.Tag as JToken;
            if (InputData != null)
            {
                // Without DeviceGroup, or with an empty DeviceList, the name stays empty and both
                // lists stay unbound.
                JToken DeviceGroupJson = InputData["DeviceGroup"];
                if (DeviceGroupJson != null)
                {
                    string ParentId = InputData.Value<string>("ParentId");
                    string PNName = InputData.Value<string>("PNName");
                    string SerialNumber = DeviceGroupJson.Value<string>("SerialNumber");
                    JArray GSDInfoListJArray = DeviceGroupJson["DeviceList"] as JArray;
                    if (GSDInfoListJArray != null && GSDInfoListJArray.Count >= 1)
                    {
                        serialNumberTB.Text = SerialNumber;
                        #region 发送给业务消息 获取底座编号（排序）的服务
                        log.Debug("调用配置模块获取PROFINET从站设备位置列表");
                        JArray positionJArray = null;
                        // positionJArray is read right after Request() returns, so the list is
                        // filled only if the Success callback has already run by then; on Error it
                        // stays null and the position list remains empty.
                        ServerClient.CreateRequest("/Config/ProfiNet/Slave/Device/GetFreePositionList", ParentId).Success((positionListObject) =>
                        {
                            log.Debug("配置模块成功获取PROFINET从站设备位置列表");
                            positionJArray = positionListObject as JArray;
                        }).Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取PROFINET从站设备位置列表");
                        }).Request();
                        if (positionJArray != null && positionJArray.Count >= 1)
                        {
                            DataTable PositionDataTable = new DataTable();
                            PositionDataTable.Columns.Add("Id");
                            PositionDataTable.Columns.Add("Name");
                            foreach (JToken Item in positionJArray)
                            {
                                string Id = Item.Value<string>("Id");
                                string Name = Item.Value<string>("Name");
                                DataRow PositionRow = PositionDataTable.NewRow();
                                PositionRow["Id"] = Id;
                                PositionRow["Name"] = Name;
                                PositionDataTable.Rows.Add(PositionRow);
                            }
                            positionCBB.DisplayMember = "Name";
                            positionCBB.ValueMember = "Id";
                            positionCBB.DataSource = PositionDataTable;
                            // Selecting index 0 is valid because the count check guarantees at
                            // least one row.
                            positionCBB.SelectedIndex = 0;
                        }
                        #endregion

                        // 使用服务端图片信息表渲染的列表
                        DataTable GSDImageInfoTable = new DataTable();
                        // These column names must match what Check and RefreshDeviceName read:
                        // GSDId, FileName and DNSCompatibleName.
                        GSDImageInfoTable.Columns.Add("GSDId");
                        GSDImageInfoTable.Columns.Add("DNSCompatibleName");
                        GSDImageInfoTable.Columns.Add("FileName");
                        foreach (JToken Item in GSDInfoListJArray)
                        {
                            string GSDId = Item.Value<string>("GSDId");
                            string DNSCompatibleName = Item.Value<string>("DNSCompatibleName");
                            string FileName = Item.Value<string>("FileName");
                            DataRow GSDImageInfoRow = GSDImageInfoTable.NewRow();
                            GSDImageInfoRow["GSDId"] = GSDId;
                            GSDImageInfoRow["DNSCompatibleName"] = DNSCompatibleName;
                            GSDImageInfoRow["FileName"] = FileName;
                            GSDImageInfoTable.Rows.Add(GSDImageInfoRow);
                        }
                        // The user sees FileName, while GSDId is kept as the value.
                        gsdCBB.DisplayMember = "FileName";
                        gsdCBB.ValueMember = "GSDId";
                        gsdCBB.DataSource = GSDImageInfoTable;
                        gsdCBB.SelectedIndex = 0;
                        // 修改已有设备时使用原有设备名称
                        // 否则由GSD名称和底座号生成设备名称
                        if (!string.IsNullOrEmpty(PNName))
                        {
                            nameTB.Text = PNName;
                        }
                        else
                        {
                            // This repeats RefreshDeviceName's rule inline, because the raised
                            // ShieldEvent kept the handler from running when SelectedIndex was set
                            // above.
                            DataRowView SelectedGSD = gsdCBB.SelectedItem as DataRowView;
                            DataRowView SelectedPosition = positionCBB.SelectedItem as DataRowView;
                            if (SelectedGSD != null && SelectedPosition != null)
                            {
                                string GSD = SelectedGSD["DNSCompatibleName"].ToString();
                                string Pos = SelectedPosition["Name"].ToString();
                                string Position = Pos;
                                int Length = Pos.Length;
                                if (Length < 2)
                                    Position = Pos.PadLeft(2, '0');
                                StringBuilder DeviceName = new StringBuilder(GSD);
                                DeviceName.Append("_");
                                DeviceName.Append(Position);
                                string Name = DeviceName.ToString();
                                nameTB.Text = Name;
                            }
                        }
                    }
                }
            }
            // Lowered last, so only the user's later picks in the position list rebuild the name.
            ShieldEvent = false;
        }
    }
}
