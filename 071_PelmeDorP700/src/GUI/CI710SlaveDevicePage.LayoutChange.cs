/*
 * Fills the device page from the JToken in Tag, registers the page with GUIStack, and releases its
 * services on close. RenderUI loads the name and builds the position list from the current
 * position followed by the server's list for ParentId. It then fetches the protocol list and sets
 * the rate, timeout and address type. ShieldEvent stays true throughout so the position handler
 * ignores these programmatic changes. OldName records the name proposed for the current position,
 * so later position changes can tell whether the user edited it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "CI710SlaveDevicePageControl", Type = typeof(CI710SlaveDevicePageControl))]
    public partial class CI710SlaveDevicePageControl : IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// The last auto-proposed "Slave_NN" name. The position handler compares it with the text
        /// box to decide whether a position change may replace the name.
        /// </summary>
        private string OldName;
        private bool ShieldEvent;

        public void RenderUI()
        {
            // Binding and selecting in the combo boxes below raise SelectedIndexChanged, and this
            // flag makes the handler ignore those events.
            this.ShieldEvent = true;
            //清空设备位置数据源
            this.positionCBB.DataSource = null;
            //清空协议数据源
            this.protocolCBB.DataSource = null;

            JToken deviceJToken = this.Tag as JToken;
            if (deviceJToken != null)
            {
                string id = deviceJToken.Value<string>("Id");
                string parentId = deviceJToken.Value<string>("ParentId");
                string positionId = deviceJToken.Value<string>("PositionId");
                string positionName = deviceJToken.Value<string>("PositionName");
                string deviceName = deviceJToken.Value<string>("Name");

                // A position name of "0" is treated like no position here. OldName is then taken
                // from the first list row further down.
                if (!string.IsNullOrEmpty(positionName) && positionName != "0")
                {
                    this.OldName = "Slave_" + positionName.PadLeft(2, '0');
                }

                if (!string.IsNullOrEmpty(deviceName))
                {
                    this.deviceNameTB.Text = deviceName;
                }
                //设备位置下拉列表
                DataTable positionDT = new DataTable();
                positionDT.Columns.Add("Name");
                positionDT.Columns.Add("Value");
                // The current position is added first, so it becomes row 0 and is the one selected
                // below.
                if (!string.IsNullOrEmpty(positionName) && !string.IsNullOrEmpty(positionId))
                {
                    DataRow tempDR = positionDT.NewRow();
                    tempDR["Name"] = positionName;
                    tempDR["Value"] = positionId;
                    positionDT.Rows.Add(tempDR);
                }

                log.Debug("调用配置模块获取从站设备位置列表");
                JArray positionJArray = null;
                // The result is read right after Request(). If Success has not set positionJArray
                // by then, it stays null and only the current position row is used.
                this.ServerClient.CreateRequest("/Slave/Position/GetPositionList", parentId).
                Success(positionListObject =>
                {
                    log.Debug("配置模块成功获取从站设备位置列表");
                    positionJArray = positionListObject as JArray;
                }).
                Error(ex =>
                {
                    log.Error(ex, "配置模块未能成功获取从站设备位置列表");
                }).
                Request();

                // If the list comes back empty, the table with only the current position is still
                // bound.
                if (positionDT.Rows.Count > 0 || (positionJArray != null && positionJArray.Count > 0))
                {
                    // A null array is swapped for an empty one, so the loop simply adds nothing.
                    foreach (JToken positionJToken in positionJArray ?? new JArray())
                    {
                        string positionId_I = positionJToken.Value<string>("Id");
                        string positionName_I = positionJToken.Value<string>("Name");

                        DataRow tempDR = positionDT.NewRow();
                        tempDR["Name"] = positionName_I;
                        tempDR["Value"] = positionId_I;
                        positionDT.Rows.Add(tempDR);
                    }
                    this.positionCBB.DisplayMember = "Name";
                    this.positionCBB.ValueMember = "Value";
                    this.positionCBB.DataSource = positionDT;
                    //默认选中第一个
                    this.positionCBB.SelectedIndex = 0;
                    //记录当前选中的设备位置
                    DataRowView currentPosition = this.positionCBB.SelectedItem as DataRowView;
                    // Example: a first row named "7" pads to "07", giving the default name
                    // "Slave_07".
                    string currentPositionName = currentPosition["Name"].ToString().PadLeft(2, '0');
                    //记录初始化之后的初始名称
                    if (string.IsNullOrEmpty(this.OldName))
                    {
                        this.OldName = "Slave_" + currentPositionName;
                    }
                    //默认名称
                    if (string.IsNullOrEmpty(deviceName))
                    {
                        // Only an empty stored name is replaced by this default; a stored name was
                        // already put in the text box above.
                        this.deviceNameTB.Text = "Slave_" + currentPositionName;
                    }
                }

                //协议下拉列表
                log.Debug("调用配置模块获取从站设备协议列表");
                JArray protocolJArray = null;
                // Follows the same pattern as the position request. If no protocols arrive,
                // protocolCBB stays unbound and CheckDevice later reports the protocol as missing.
                this.ServerClient.CreateRequest("/Slave/CI710/Protocol/GetProtocolList", null).
                Success(protocolListObject =>
                {
                    log.Debug("配置模块成功获取从站设备协议列表");
                    protocolJArray = protocolListObject as JArray;
                }).
                Error(ex =>
                {
                    log.Error(ex, "配置模块未能成功获取从站设备协议列表");
                }).
                Request();

                if (protocolJArray != null && protocolJArray.Count > 0)
                {
                    DataTable protocolDT = new DataTable();
                    protocolDT.Columns.Add("Name");
                    protocolDT.Columns.Add("Value");
                    foreach (JToken protocolJToken in protocolJArray)
                    {
                        string protocolName_I = protocolJToken.Value<string>("Name");
                        string protocolValue_I = protocolJToken.Value<string>("Value");
                        DataRow tempDR = protocolDT.NewRow();
                        tempDR["Name"] = protocolName_I;
                        tempDR["Value"] = protocolValue_I;
                        protocolDT.Rows.Add(tempDR);
                    }
                    this.protocolCBB.DisplayMember = "Name";
                    this.protocolCBB.ValueMember = "Value";
                    this.protocolCBB.DataSource = protocolDT;
                    // The stored protocol is matched against the Value column, not the display
                    // name.
                    string protocol = deviceJToken.Value<string>("Protocol");
                    if (protocol != null)
                        this.protocolCBB.SelectedValue = protocol;
                }

                // These values are copied as strings straight from the token, and CheckDevice
                // later reads them back as strings.
                this.rateTB.Text = deviceJToken.Value<string>("ScanRate");
                this.timeoutTB.Text = deviceJToken.Value<string>("TCPTimeout");
                this.addrTypeCBB.SelectedItem = deviceJToken.Value<string>("AddrType");
            }
            // Cleared only after all programmatic selection is done.
            this.ShieldEvent = false;

            // This push is matched by the Pop in CloseUI, which
            // AddCI710SlaveDevicePageForm.CloseUI calls.
            this.GUIStack.Push(this);
        }

        public void CloseUI()
        {
            if (this.GUIStack != null)
            {
                this.GUIStack.Pop();
                // Once GUIStack is null, a repeated CloseUI does not pop the stack again.
                this.GUIStack = null;
            }

            this.LanguageHelper = null;
            this.ServerClient = null;
        }
    }
}
