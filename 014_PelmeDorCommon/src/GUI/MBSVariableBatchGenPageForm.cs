/*
 * Builds a batch of variable definitions from a name template, a number range, an address template
 * and shared settings, and returns them as a JSON array in the form's Tag when OK succeeds. Load
 * fills the data-type and IO-type lists through requests on ServerClient, and each input's change
 * handler rebuilds the name or address previews. Address previews and the final list both ask the
 * server for the selected data type's Size and step the address by it, with BOOL handled bit by
 * bit. Every handler is gated by the shared ShieldEvent flag, so changes made in code do not start
 * nested refreshes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Newtonsoft.Json.Linq;

using System.Linq;

using System.Text;

using System.Data;

using Mimevan.Tools.UI.Local;
using Mimevan.Tools.App.Local;

using TorvoLin;

using Mimevan.Tools.CSS.Local;

using NLog;

namespace PelmeDor.Common.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = "MBSVariableBatchGenPageForm", Type = typeof(MBSVariableBatchGenPageForm))]
    public partial class MBSVariableBatchGenPageForm : Form
    {

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 资源

        /// <summary>
        /// 消息服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 语言助手
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        #endregion

        /// <summary>
        /// 屏蔽事件的开关
        /// </summary>
        private bool ShieldEvent = true;

        public MBSVariableBatchGenPageForm()
        {
            
            // ShieldEvent is still true here, so ValueChanged events raised while the designer
            // code sets the spin boxes (such as nameEndNUD.Value = 999) are ignored.
            InitializeComponent();

            // From here on, user edits reach the change handlers.
            ShieldEvent = false;
        }

        /// <summary>
        /// 刷新名称预览框
        /// </summary>
        private void RefreshNamePreview()
        {
            // An empty template leaves the preview label unchanged rather than clearing it.
            string nameTemplate = nameTB.Text.Trim();
            if (nameTemplate != null && nameTemplate.Length > 0)
            {
                bool isLeadZero = nameLeadZeroCB.Checked;
                int startno = (int)nameStartNUD.Value;
                int endno = (int)nameEndNUD.Value;
                string startstr = startno.ToString();
                string endstr = endno.ToString();
                // Only the start number gets padded, to the digit count of the end number; the end
                // number already has that many digits. Example: start 5, end 120 gives the format
                // "{0:000}", so "5" becomes "005".
                if (isLeadZero)
                {
                    int startlen = startstr.Length;
                    int endlen = endstr.Length;
                    if (startlen < endlen)
                    {
                        StringBuilder sb2 = new StringBuilder("{0:");
                        for (int i = 0; i < endlen; i++)
                        {
                            sb2.Append("0");
                        }
                        sb2.Append("}");
                        startstr = string.Format(sb2.ToString(), startno);
                    }
                }
                //有范围
                if (endno >= startno)
                {
                    // Every "#" in the template is replaced. With template "Var#", start 5, end
                    // 120 and leading zeros, the label shows "Var005", "...", "Var120" on three
                    // lines.
                    if (endno > startno)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append(nameTemplate.Replace("#", startstr));
                        sb.Append("\r\n");
                        sb.Append("...");
                        sb.Append("\r\n");
                        sb.Append(nameTemplate.Replace("#", endstr));
                        namePreviewDetailLB.Text = sb.ToString();
                    }
                    else
                    {
                        // When start equals end only one name is shown; when end is below start
                        // the label keeps its previous text.
                        string name = nameTemplate.Replace("#", endstr);
                        namePreviewDetailLB.Text = name;
                    }
                }
            }
        }

        /// <summary>
        /// 刷新地址预览框
        /// </summary>
        private void RefreshAddressPreview()
        {
            // Used to mark a start or end address that the server could not resolve.
            string invalidString = LanguageHelper.Translate("${MBS.GUI.Variable.InvalidAddress}");
            int rowcount = (int)nameStartNUD.Value;
            int endno = (int)nameEndNUD.Value;
            // The range is taken from the name spin boxes, so the address preview tracks how many
            // variables the name range will produce.
            int rangecount = endno - rowcount;
            //有范围
            if (rangecount >= 0)
            {
                // Null when nothing is selected; it is still sent as the request parameter.
                string dataType = dataTypeCBB.SelectedItem as string;
                //获取数据类型分配的空间
                int datatypeSize = 8;
                //获取起始地址,解析地址
                log.Debug("调用配置模块获取数据类型");
                // The result is read right after Request() returns, so it is only used if the
                // Success callback has set it by then; otherwise the default size of 8 stays.
                JToken dataTypeJToken = null;
                ServerClient.CreateRequest("/Config/MBS/GetDataTypeByName", dataType).
                    Success((dataTypeObject) =>
                    {
                        log.Debug("配置模块成功获取数据类型");
                        dataTypeJToken = dataTypeObject as JToken;
                    }).
                    Error((ex) =>
                    {
                        log.Error(ex, "配置模块未能成功获取数据类型");
                    }).
                    Request();
                if (dataTypeJToken != null)
                {
                    datatypeSize = dataTypeJToken.Value<int>("Size");
                }

                // An empty address template leaves the preview label unchanged.
                string addressFormat = addressTB.Text.Trim();
                if (addressFormat != null && addressFormat.Length > 0)
                {
                    //起始地址
                    int offset = (int)addressStartNUD.Value;
                    //对于布尔类型来讲,起始地址是x.0
                    string offsetString = offset.ToString();
                    // BOOL addresses carry a bit part, so a start offset of 100 becomes "100.0"
                    // before substitution.
                    if (dataType == "BOOL")
                    {
                        offsetString = offset.ToString() + ".0";
                    }
                    string startAddress = addressFormat.Replace("#", offsetString);

                    log.Debug("调用配置模块检查起始地址是否正确");
                    JToken startAddressJToken = null;
                    ServerClient.CreateRequest("/Config/MBS/Address/Resolve", startAddress).
                        Success((startAddressObject) =>
                        {
                            log.Debug("配置模块成功检查起始地址是否正确");
                            startAddressJToken = startAddressObject as JToken;
                        }).
                        Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功检查起始地址是否正确");
                        }).
                        Request();
                    // A failed or empty resolve shows the translated invalid text in angle
                    // brackets instead of an address; on success the server's "Address" value
                    // replaces the locally built string.
                    if (startAddressJToken == null)
                    {
                        startAddress = "<" + invalidString + ">";
                    }
                    else
                    {
                        startAddress = startAddressJToken.Value<string>("Address");
                    }

                    //有范围
                    if (rangecount > 0)
                    {
                        // This value is replaced in both branches below.
                        int endOffset = offset + rangecount - 1;
                        string endOffsetString = endOffset.ToString();
                        string endAddress;
                        if (dataType == "BOOL")
                        {
                            // For BOOL the end bit position is the range count split into bytes
                            // and bits. Example: offset 100, range 0 to 9 gives rangecount 9, so 1
                            // byte and bit 1, giving "101.1".
                            int iByteOffset = rangecount / 8;
                            int iBitOffset = rangecount % 8;
                            endOffset = offset + iByteOffset;
                            endOffsetString = endOffset.ToString() + "." + iBitOffset.ToString();
                        }
                        else
                        {
                            // For other types Size is divided by 8 to get the byte step per item.
                            // Example: Size 16, offset 100, range 0 to 9 gives 9 * 2 = 18, so the
                            // end offset is 118.
                            int byteCount = datatypeSize / 8;
                            int byteOffset = rangecount * byteCount;
                            endOffset = offset + byteOffset;
                            endOffsetString = endOffset.ToString();
                        }

                        // The end address goes through the same resolve request and invalid
                        // marking as the start address.
                        endAddress = addressFormat.Replace("#", endOffsetString);
                        log.Debug("调用配置模块检查终止地址是否正确");
                        JToken endAddressJToken = null;
                        ServerClient.CreateRequest("/Config/MBS/Address/Resolve", endAddress).
                            Success((endAddressObject) =>
                            {
                                log.Debug("配置模块成功检查终止地址是否正确");
                                endAddressJToken = endAddressObject as JToken;
                            }).
                            Error((ex) =>
                            {
                                log.Error(ex, "配置模块未能成功检查终止地址是否正确");
                            }).
                            Request();
                        if (endAddressJToken == null)
                        {
                            endAddress = "<" + invalidString + ">";
                        }
                        else
                        {
                            endAddress = endAddressJToken.Value<string>("Address");
                        }

                        // Same three-line layout as the name preview: first address, "...", last
                        // address.
                        StringBuilder sb = new StringBuilder();
                        sb.Append(startAddress);
                        sb.Append("\r\n");
                        sb.Append("...");
                        sb.Append("\r\n");
                        sb.Append(endAddress);
                        addressPreviewDetailLB.Text = sb.ToString();
                    }
                    else
                    {
                        //无范围
                        addressPreviewDetailLB.Text = startAddress;
                    }
                }

            }
            else
            {
                // A reversed range clears the address preview, unlike the name preview, which
                // keeps its old text.
                addressPreviewDetailLB.Text = "";
            }
        }

        /// <summary>
        /// 检查变量列表是否正确
        /// </summary>
        /// <param name="param">参数列表</param>
        /// <returns>是否正确</returns>
        private bool CheckVariableList(out JArray param)
        {
            // Translated once up front so the single message box at the end can use whichever
            // check failed.
            var warning = LanguageHelper.Translate("${MBS.MessageType.Warning}");
            var nameErrorString = LanguageHelper.Translate("${MBS.GUI.Variable.NameNULL}");
            var datatypeErrorString = LanguageHelper.Translate("${MBS.GUI.Variable.DataTypeNULL}");
            var addroffsetErrorString = LanguageHelper.Translate("${MBS.GUI.Variable.AddrOffsetNULL}");
            var iotypeErrorString = LanguageHelper.Translate("${MBS.GUI.Variable.IOTypeNULL}");

            // Stays null if any check fails, so the caller gets a null list together with false.
            JArray retObj = null;
            bool result = true;
            string errorMessage = null;

            string variableName = nameTB.Text.Trim();
            int nameStart = (int)nameStartNUD.Value;
            int nameEnd = (int)nameEndNUD.Value;
            bool nameLeadZero = nameLeadZeroCB.Checked;
            string dataType = dataTypeCBB.SelectedItem as string;
            string addrFormat = addressTB.Text.Trim();
            int addrStart = (int)addressStartNUD.Value;
            string ioType = ioTypeCBB.SelectedValue as string;
            bool isOPC = opcCB.Checked;
            string desc = descRTB.Text.Trim();


            // The checks run in a fixed order (name, data type, address template, IO type), and
            // each later check runs only while result is still true, so only the first failure is
            // reported.
            if (variableName == null || variableName.Length < 1)
            {
                result = false;
                errorMessage = nameErrorString;
            }

            if(result)
            {
                if (dataType == null || dataType.Length < 1)
                {
                    result = false;
                    errorMessage = datatypeErrorString;
                }
            }

            if(result)
            {
                //检查地址
                if (addrFormat == null || addrFormat.Length < 1)
                {
                    result = false;
                    errorMessage = addroffsetErrorString;
                }
            }

            if (result)
            {
                if (ioType == null || ioType.Length < 1)
                {
                    result = false;
                    errorMessage = iotypeErrorString;
                }
            }

            // List generation runs only after every required field has passed.
            if (result) 
            {
                //获取数据类型占用空间
                int datatypeSize = 8;
                //获取起始地址,解析地址
                log.Debug("调用配置模块获取MBS数据类型");
                JToken dataTypeJToken = null;
                ServerClient.CreateRequest("/Config/MBS/GetDataTypeByName", dataType).
                    Success((dataTypeObject) =>
                    {
                        log.Debug("配置模块成功获取MBS数据类型");
                        dataTypeJToken = dataTypeObject as JToken;
                    }).
                    Error((ex) =>
                    {
                        log.Error(ex, "配置模块未能成功获取MBS数据类型");
                    }).
                    Request();
                if (dataTypeJToken != null)
                {
                    // Size gives the per-item address step below; if the request yields nothing,
                    // the default of 8 makes the step 1.
                    datatypeSize = dataTypeJToken.Value<int>("Size");
                }


                // Stays null when end is below start; the method then still returns true, and
                // okBtn_Click handles the null list.
                JArray varList = null;
                //生成变量列表
                int rangecount = nameEnd - nameStart;
                // BOOL variables advance by bits, so this step is only used for the other types.
                int offsetdelta = 1;
                if (dataType != "BOOL")
                {
                    offsetdelta = datatypeSize / 8;
                }

                string endstr = nameEnd.ToString();
                string startstr = nameStart.ToString();
                int startLen = startstr.Length;
                int endLen = endstr.Length;
                string formatString = null;
                // Padding is applied only when the end number has more digits than the start. It
                // then pads every number, so start 8 and end 12 give "{0:00}" and the names use
                // "08", "09", "10", "11", "12".
                if (nameLeadZero)
                {
                    if (endLen > startLen)
                    {
                        StringBuilder sb = new StringBuilder("{0:");
                        for (int i = 0; i < endLen; i++)
                        {
                            sb.Append("0");
                        }
                        sb.Append("}");
                        formatString = sb.ToString();
                    }
                }
                if (rangecount >= 0)
                {
                    varList = new JArray();
                    // The loop is inclusive, so start 3 and end 5 produce three variables.
                    for (int i = 0; i <= rangecount; i++)
                    {
                        int varno = nameStart + i;
                        string varnoStr = varno.ToString();
                        if (nameLeadZero)
                        {
                            if (formatString != null && formatString.Length > 0)
                            {
                                varnoStr = string.Format(formatString, varno);
                            }
                        }
                        string actualName = variableName.Replace("#", varnoStr);

                        int actualOffset = 0;
                        int actualBitOffset = 0;
                        // BOOL items pack eight to a byte. With addrStart 100, items 0 to 9 get
                        // offsets 100 (bits 0 to 7) and then 101 (bits 0 and 1). A type with Size
                        // 32 instead gets offsets 100, 104, 108 and so on, always at bit 0.
                        if (dataType == "BOOL")
                        {
                            //布尔型
                            actualOffset = addrStart + (i / 8);
                            actualBitOffset = i % 8;
                        }
                        else
                        {
                            //非布尔型
                            actualOffset = addrStart + (i * offsetdelta);
                            actualBitOffset = 0;
                        }

                        // The description template uses the same "#" placeholder and the same
                        // padded number as the name.
                        string actualDesc = desc.Replace("#", varnoStr);


                        // Each entry carries Name, DataType, IOType, AddrOffset, BitOffset, OPC
                        // and Description; the caller reads these keys from the array placed in
                        // Tag.
                        JToken varInfo = new JObject();
                        varInfo["Name"] = actualName;
                        varInfo["DataType"] = dataType;
                        varInfo["IOType"] = ioType;
                        varInfo["AddrOffset"] = actualOffset;
                        varInfo["BitOffset"] = actualBitOffset;
                        varInfo["OPC"] = isOPC;
                        varInfo["Description"] = actualDesc;

                        varList.Add(varInfo);
                    }
                }

                retObj = varList;

            }

            // The out parameter is set on every path, before the error box can appear.
            param = retObj;

            // Returns false only when a check failed and its message was shown; a reversed range
            // returns true with a null list.
            if (errorMessage != null && errorMessage.Length > 0)
            {
                //说明错误
                MessageBox.Show(errorMessage, warning, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Picking a data type replaces the address template with the type's "Prefix" followed by
        /// "#". Any address template the user typed is overwritten.
        /// </summary>
        private void dataTypeCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                // Setting addressTB.Text below raises TextChanged, which this flag suppresses, so
                // the preview is refreshed explicitly instead.
                ShieldEvent = true;

                string dataType = dataTypeCBB.SelectedItem as string;
                //根据选择的类型生成地址前缀
                if (dataType != null && dataType.Length > 0)
                {
                    log.Debug("调用配置模块获取MBS数据类型");
                    JToken dataTypeJToken = null;
                    ServerClient.CreateRequest("/Config/MBS/GetDataTypeByName", dataType).
                        Success((dataTypeObject) =>
                        {
                            log.Debug("配置模块成功获取MBS数据类型");
                            dataTypeJToken = dataTypeObject as JToken;
                        }).
                        Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取MBS数据类型");
                        }).
                        Request();
                    
                    // If the type lookup returns nothing, the address box and preview stay as they
                    // were.
                    if (dataTypeJToken != null)
                    {
                        string prefix = dataTypeJToken.Value<string>("Prefix");
                        string addrFormat = prefix + "#";
                        addressTB.Text = addrFormat;
                        RefreshAddressPreview();
                    }
                }

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Typing in the address template refreshes only the address preview; the name preview does
        /// not depend on it.
        /// </summary>
        private void addressTB_TextChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                RefreshAddressPreview();

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// The start offset feeds both resolved addresses, so the whole address preview is rebuilt.
        /// </summary>
        private void addressStartNUD_ValueChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;

                RefreshAddressPreview();

                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Leading zeros change only the names, so the address preview is left alone.
        /// </summary>
        private void nameLeadZeroCB_CheckedChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                RefreshNamePreview();
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Changing either end of the name range changes the item count, so both previews are
        /// rebuilt; the end handler below does the same.
        /// </summary>
        private void nameStartNUD_ValueChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                RefreshNamePreview();
                RefreshAddressPreview();
                ShieldEvent = false;
            }
        }

        private void nameEndNUD_ValueChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                RefreshNamePreview();
                RefreshAddressPreview();
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Editing the name template affects only the name preview.
        /// </summary>
        private void nameTB_TextChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                RefreshNamePreview();
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Runs with events suppressed, so setting SelectedIndex below does not fire the data-type
        /// handler, and the address template is not filled from a prefix until the user picks a
        /// type.
        /// </summary>
        private void MBSVariableBatchGenPageForm_Load(object sender, EventArgs e)
        {

            ShieldEvent = true;

            log.Debug("调用配置模块获取MBS数据类型列表");
            JArray dataTypeJArray = null;
            // Both list requests are read back right after Request() returns; if a result is
            // missing or empty, that combo box is left empty and the matching check in
            // CheckVariableList later reports it.
            ServerClient.CreateRequest("/Config/MBS/GetDataTypeList", null).
                Success((dataTypeListObject) =>
                {
                    log.Debug("配置模块成功获取MBS数据类型列表");
                    dataTypeJArray = dataTypeListObject as JArray;
                }).
                Error((ex) =>
                {
                    log.Error(ex,"配置模块未能成功获取MBS数据类型列表");
                }).
                Request();

            //数据类型下拉框
            if (dataTypeJArray != null && dataTypeJArray.Count > 0)
            {                
                foreach (var dt in dataTypeJArray)
                {
                    // The data-type combo holds plain name strings, which is why other methods
                    // read SelectedItem as a string.
                    string dataTypeName = dt.Value<string>("Name");
                    dataTypeCBB.Items.Add(dataTypeName);
                }
                // The first type is selected by default.
                dataTypeCBB.SelectedIndex = 0;
            }

            log.Debug("调用配置模块获取MBS读取类型");
            JArray ioTypeJArray = null;
            ServerClient.CreateRequest("/Config/MBS/GetIOTypeList", null).
                Success((ioTypeListObject) =>
                {
                    log.Debug("配置模块成功获取MBS读取类型");
                    ioTypeJArray = ioTypeListObject as JArray;
                }).
                Error((ex) =>
                {
                    log.Error(ex,"配置模块未能成功获取MBS读取类型");
                }).
                Request();

            //读取类型列表
            if (ioTypeJArray != null && ioTypeJArray.Count > 0)
            {
                // A DataTable is bound so the combo shows "Name" while SelectedValue returns the
                // "Value" string that CheckVariableList reads. Columns added by name alone are
                // string columns, so OrderNumber is stored as text and plays no part in the item
                // order here.
                DataTable iotable = new DataTable();
                iotable.Columns.Add("Name");
                iotable.Columns.Add("Value");
                iotable.Columns.Add("OrderNumber");
                foreach (var ioj in ioTypeJArray)
                {
                    string ioname = ioj.Value<string>("Name");
                    string ioval = ioj.Value<string>("Value");
                    int ioorder = ioj.Value<int>("OrderNumber");
                    DataRow row = iotable.NewRow();
                    row["Name"] = ioname;
                    row["Value"] = ioval;
                    row["OrderNumber"] = ioorder;
                    iotable.Rows.Add(row);
                }

                ioTypeCBB.DisplayMember = "Name";
                ioTypeCBB.ValueMember = "Value";
                ioTypeCBB.DataSource = iotable;
                // The last IO type in the returned order is selected by default.
                ioTypeCBB.SelectedIndex = ioTypeJArray.Count - 1;
            }

            ShieldEvent = false;
        }

        /// <summary>
        /// Clears the two resource references when the form closes.
        /// </summary>
        private void MBSVariableBatchGenPageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ServerClient = null;
            LanguageHelper = null;
        }

        /// <summary>
        /// ShieldEvent blocks repeated clicks while a list is being checked and built. It is
        /// released only when no list was produced, so after a failed check the user can press OK
        /// again.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                JArray varList = null;
                // On success the generated array is left in Tag for whoever opened the form, and
                // the form closes. A null list (end below start) keeps the form open with no
                // message.
                if (CheckVariableList(out varList))
                {
                    if (varList != null && varList.Count > 0)
                    {
                        Tag = varList;
                        Close();
                    }
                }

                //失败的话,允许再次按确定
                if (varList == null) ShieldEvent = false;
            }

        }

        /// <summary>
        /// Closes without setting Tag, so the caller finds no generated list.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
