/*
 * Edits a serial port's settings, held as a JToken in Tag, and validates the edits back into that
 * token. On load, RenderUI fills the baud rate, check bit, data bit and stop bit lists and the
 * brand table from configuration requests, then selects the Tag's current values. It also loads
 * device types for the brand and counts the port's sub-devices, locking the brand while any exist.
 * Changing the brand reloads the device type list. Check collects the selections, reports the
 * first missing one in a message box, and otherwise writes them into the Tag token and returns it.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "UpdateCOMPortPageControl", Type = typeof(UpdateCOMPortPageControl))]
    public partial class UpdateCOMPortPageControl : UserControl, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used for every list and count request; CloseUI sets it to null, so RenderUI and the
        /// brand handler need it set beforehand.
        /// </summary>
        [AppResource] public IEventServerClient ServerClient;

        /// <summary>
        /// Turns the ${...} keys in Check into the messages and title shown to the user.
        /// </summary>
        [AppResource("LanguageHelper")] public ILanguageHelper        LanguageHelper;
        /// <summary>
        /// Peek supplies the owner window for Check's message box.
        /// </summary>
        [AppResource("GUIStack")]       public IGUIStack              GUIStack;

        /// <summary>
        /// True while RenderUI or the brand handler is changing the controls, so
        /// SelectedIndexChanged raised by those changes does not reload the device types.
        /// </summary>
        private bool ShieldEvent;

        public void RenderUI()
        {
            // Setting the brand DataSource and SelectedValue below raises SelectedIndexChanged;
            // with the flag set, the handler skips its reload and RenderUI loads the device types
            // itself.
            this.ShieldEvent = true;
            
            //查询波特率列表
            log.Debug("调用配置模块获取波特率列表");
            JArray baudrateJArray = null;
            // The result is read right after Request returns, so the list is filled only if
            // Success has run by then; on error the array stays null and the combo box stays
            // empty.
            this.ServerClient.CreateRequest("/Config/COM/GetBaudRateList", null)
                            .Success(delegate(object baudrateListObject)
                            {
                                log.Debug("配置模块成功获取波特率列表");
                                baudrateJArray = baudrateListObject as JArray;
                            })
                            .Error(delegate(Exception ex)
                            {
                                log.Error(ex, "配置模块未能成功获取波特率列表");
                            })
                            .Request();
            // Each entry contributes only its Name, and that same string is later matched against
            // the Tag's BaudRate when selecting.
            if(baudrateJArray != null && baudrateJArray.Count > 0)
            {
                foreach(JToken baudrateJToken in baudrateJArray)
                {
                    string name  = baudrateJToken.Value<string>("Name");
                    this.baudrateCBB.Items.Add(name);
                }
            }

            //查询检验位列表
            log.Debug("调用配置模块获取检验位列表");
            JArray checkbitJArray = null;
            // The check bit, data bit and stop bit lists follow the same pattern as the baud rate
            // list: names only, no separate values.
            this.ServerClient.CreateRequest("/Config/COM/GetCheckBitList", null)
                            .Success(delegate(object checkbitListObject)
                            {
                                log.Debug("配置模块成功获取检验位列表");
                                checkbitJArray = checkbitListObject as JArray;
                            })
                            .Error(delegate(Exception ex)
                            {
                                log.Error(ex, "配置模块未能成功获取检验位列表");
                            })
                            .Request();
            if(checkbitJArray != null && checkbitJArray.Count > 0)
            {
                foreach(JToken checkbitJToken in checkbitJArray)
                {
                    string name  = checkbitJToken.Value<string>("Name");
                    this.checkbitCBB.Items.Add(name);
                }
            }

            //查询数据位列表
            log.Debug("调用配置模块获取数据位列表");
            JArray databitJArray = null;
            this.ServerClient.CreateRequest("/Config/COM/GetDataBitList", null)
                            .Success(delegate(object databitListObject)
                            {
                                log.Debug("配置模块成功获取数据位列表");
                                databitJArray = databitListObject as JArray;
                            })
                            .Error(delegate(Exception ex)
                            {
                                log.Error(ex, "配置模块未能成功获取数据位列表");
                            })
                            .Request();
            if(databitJArray != null && databitJArray.Count > 0)
            {
                foreach(JToken databitJToken in databitJArray)
                {
                    string name  = databitJToken.Value<string>("Name");
                    this.databitCBB.Items.Add(name);
                }
            }

            //查询停止位列表
            log.Debug("调用配置模块获取停止位列表");
            JArray stopbitJArray = null;
            this.ServerClient.CreateRequest("/Config/COM/GetStopBitList", null)
                            .Success(delegate(object stopbitListObject)
                            {
                                log.Debug("配置模块成功获取停止位列表");
                                stopbitJArray = stopbitListObject as JArray;
                            })
                            .Error(delegate(Exception ex)
                            {
                                log.Error(ex, "配置模块未能成功获取停止位列表");
                            })
                            .Request();
            if(stopbitJArray != null && stopbitJArray.Count > 0)
            {
                foreach(JToken stopbitJToken in stopbitJArray)
                {
                    string name  = stopbitJToken.Value<string>("Name");
                    this.stopbitCBB.Items.Add(name);
                }
            }

            //查询生产厂家列表
            log.Debug("调用配置模块获取PLC设品牌列表");
            JArray brandJArray = null;
            // Brands are bound through a DataTable so the box shows Name while SelectedValue
            // yields Value, the form stored in the Tag's Brand and passed to the device type
            // request.
            this.ServerClient.CreateRequest("/Config/P500PLC/GetBrandList", null)
                            .Success(delegate(object brandListObject)
                            {
                                log.Debug("配置模块成功获取PLC设品牌列表");
                                brandJArray = brandListObject as JArray;
                            })
                            .Error(delegate(Exception ex)
                            {
                                log.Error(ex, "配置模块未能成功获取PLC设品牌列表");
                            })
                            .Request();
            if(brandJArray != null && brandJArray.Count > 0)
            {
                // The columns are added without a type, so both hold strings and Check can read
                // SelectedValue back with as string.
                DataTable dataTable = new DataTable();
                dataTable.Columns.Add("Name");
                dataTable.Columns.Add("Value");

                foreach(JToken brandJToken in brandJArray)
                {
                    string brandName  = brandJToken.Value<string>("Name");
                    string brandValue = brandJToken.Value<string>("Value");

                    DataRow brandRow = dataTable.NewRow();
                    brandRow["Name"]  = brandName;
                    brandRow["Value"] = brandValue;
                    dataTable.Rows.Add(brandRow);
                }
                this.brandCBB.DisplayMember = "Name";
                this.brandCBB.ValueMember   = "Value";
                this.brandCBB.DataSource    = dataTable;
            }

            //显示编辑对象
            JToken tagJToken = this.Tag as JToken;
            // Without a JToken in Tag, the lists stay filled but nothing is selected and the brand
            // box keeps its designer state.
            if(tagJToken != null)
            {
                //获取属性值
                string baudRate    = tagJToken.Value<string>("BaudRate");
                string checkBit    = tagJToken.Value<string>("CheckBit");
                string dataBit     = tagJToken.Value<string>("DataBit");
                string stopBit     = tagJToken.Value<string>("StopBit");
                string brand       = tagJToken.Value<string>("Brand");
                string deviceType  = tagJToken.Value<string>("DeviceType");
                string masterId    = tagJToken.Value<string>("MasterId");
                string description = tagJToken.Value<string>("Description");

                // Selection matches on the same Name strings added above, so a Tag value is
                // selected only when it equals one of them.
                this.baudrateCBB.SelectedItem = baudRate;
                this.checkbitCBB.SelectedItem = checkBit;
                this.databitCBB.SelectedItem  = dataBit;
                this.stopbitCBB.SelectedItem  = stopBit;
                this.brandCBB.SelectedValue   = brand; //显示生产厂家的名称
                
                //查询并绑定设备类型
                if(string.IsNullOrEmpty(brand)) brand = "Modbus";
                // An empty Brand falls back to "Modbus", both for the device type query and for
                // choosing which count request runs below.
                log.Debug("调用配置模块获取PLC设备类型列表");
                JArray deviceTypeJArray = null;
                // The brand string itself is the request argument, so a Tag brand of "Modbus" or
                // an empty one loads the Modbus device types.
                this.ServerClient.CreateRequest("/Config/P500PLC/GetDeviceTypeList", brand)
                                .Success(delegate(object deviceTypeListObject)
                                {
                                    log.Debug("配置模块成功获取PLC设备类型列表");
                                    deviceTypeJArray = deviceTypeListObject as JArray;
                                })
                                .Error(delegate(Exception ex)
                                {
                                    log.Error(ex, "配置模块未能成功获取PLC设备类型列表");
                                })
                                .Request();
                if(deviceTypeJArray != null && deviceTypeJArray.Count > 0)
                {
                    foreach(JToken deviceTypeJToken in deviceTypeJArray)
                    {
                        string name  = deviceTypeJToken.Value<string>("Name");
                        this.deviceTypeCBB.Items.Add(name);
                    }
                }

                // Device types are selected only after the list above is filled; selecting earlier
                // would find no match.
                this.deviceTypeCBB.SelectedItem = deviceType;
                this.descRTB.Text               = description;
                this.masterIdTB.Text            = masterId;

                // Stays 0 if the count request fails, which leaves the brand box enabled.
                int count = 0;
                string id = tagJToken.Value<string>("Id");
                // "Modbus" ports count their ModbusRTU devices, and any other brand counts PLC
                // devices; both requests take the port Id.
                if(brand == "Modbus")
                {
                    //查询子设备量
                    log.Debug("调用数据库模块获取ModbusRTU设备的数量");
                    this.ServerClient.CreateRequest("/ModbusRTU/GetDeviceCount", id)
                                    .Success(delegate(object countObject)
                                    {
                                        log.Debug("数据库模块成功获取ModbusRTU设备的数量");
                                        count = (int)countObject;
                                    })
                                    .Error(delegate(Exception ex)
                                    {
                                        log.Error(ex, "数据库模块未能成功获取ModbusRTU设备的数量");
                                    })
                                    .Request();
                }
                else
                {
                    //查询子设备量
                    log.Debug("调用数据库模块获取PLC设备的数量");
                    this.ServerClient.CreateRequest("/PLC/GetDeviceCount", id)
                                    .Success(delegate(object countObject)
                                    {
                                        log.Debug("数据库模块成功获取PLC设备的数量");
                                        count = (int)countObject;
                                    })
                                    .Error(delegate(Exception ex)
                                    {
                                        log.Error(ex, "数据库模块未能成功获取PLC设备的数量");
                                    })
                                    .Request();
                }

                // Any sub-device locks the brand: a count of 3 disables brandCBB and a count of 0
                // enables it, so the brand can change only on a port with no devices.
                if(count != 0)
                {
                    this.brandCBB.Enabled = false; //禁用生产厂家
                }
                else
                {
                    this.brandCBB.Enabled = true; //启用生产厂家
                }
            }
            
            // Cleared only after all selections are made, so later user changes to the brand reach
            // the handler.
            this.ShieldEvent = false;
        }

        /// <summary>
        /// Releases the injected resources; after this, RenderUI, Check and the brand handler can
        /// no longer make requests or show messages.
        /// </summary>
        public void CloseUI()
        {
            this.ServerClient   = null;
            this.LanguageHelper = null;
            this.GUIStack       = null;
        }


        public UpdateCOMPortPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the updated Tag token when every required field is filled and MasterId parses as
        /// an int, otherwise null. Fields are checked in display order and only the first empty one
        /// is reported: with a baud rate set but no check bit, the CheckBitNULL message is shown
        /// and nothing is written. Description may be empty.
        /// </summary>
        public JToken Check()
        {
            log.Debug("检查用户的输入是否正确...");
            // All messages are translated up front, even though at most one is shown.
            string baudrateNULL     = this.LanguageHelper.Translate("${P500.CPU.GUI.COM.BaudRateNULL}");
            string checkbitNULL     = this.LanguageHelper.Translate("${P500.CPU.GUI.COM.CheckBitNULL}");
            string databitNULL      = this.LanguageHelper.Translate("${P500.CPU.GUI.COM.DataBitNULL}");
            string stopbitNULL      = this.LanguageHelper.Translate("${P500.CPU.GUI.COM.StopBitNULL}");
            string brandNULL        = this.LanguageHelper.Translate("${P500.CPU.GUI.COM.BrandNULL}");
            string deviceTypeNULL   = this.LanguageHelper.Translate("${P500.CPU.GUI.COM.DeviceTypeNULL}");
            string masterIdNULL     = this.LanguageHelper.Translate("${P500.CPU.GUI.COM.MasterIdNULL}");
            string messageBoxTitle  = this.LanguageHelper.Translate("${P500.CPU.MessageType.Warning}");


            string   message     = null;
            JToken   tagJToken   = null;
            int      masterIdIntValue;
            
            //获取值
            string baudrate    = this.baudrateCBB.SelectedItem as string;
            string checkbit    = this.checkbitCBB.SelectedItem as string;
            string databit     = this.databitCBB.SelectedItem as string;
            string stopbit     = this.stopbitCBB.SelectedItem as string;
            // Brand is read through SelectedValue, so it comes from the Value column of the brand
            // table, not the displayed Name.
            string brand       = this.brandCBB.SelectedValue as string;
            string deviceType  = this.deviceTypeCBB.SelectedItem as string;
            // The text is trimmed, so input of only spaces counts as missing.
            string masterId    = this.masterIdTB.Text.Trim();
            string description = this.descRTB.Text.Trim();

            if(baudrate == null || baudrate.Length < 1)
            {
                message = baudrateNULL;
            }
            else if(checkbit == null || checkbit.Length < 1)
            {
                message = checkbitNULL;
            }
            else if(databit == null || databit.Length < 1)
            {
                message = databitNULL;
            }
            else if(stopbit == null || stopbit.Length < 1)
            {
                message = stopbitNULL;
            }
            else if(brand == null || brand.Length < 1)
            {
                message = brandNULL;
            }
            else if(deviceType == null || deviceType.Length < 1)
            {
                message = deviceTypeNULL;
            }
            else if(masterId == null || masterId.Length < 1)
            {
                message = masterIdNULL;
            }
            else if(!int.TryParse(masterId, out masterIdIntValue))
            {
                message = masterIdNULL;
            }
            else
            {
                // Parsing and then storing the result as a string normalises the text, for example
                // "007" becomes "7". Text that is not a valid int is reported as a missing master id.

                tagJToken = this.Tag as JToken;
                // The Tag token is changed in place, so the caller's object already holds the new
                // values when Check returns, before any request has been sent.
                if(tagJToken != null)
                {
                    //设置值
                    tagJToken["BaudRate"]    = baudrate;
                    tagJToken["CheckBit"]    = checkbit;
                    tagJToken["DataBit"]     = databit;
                    tagJToken["StopBit"]     = stopbit;
                    tagJToken["Brand"]       = brand;
                    tagJToken["DeviceType"]  = deviceType;
                    tagJToken["MasterId"]    = masterIdIntValue.ToString();
                    tagJToken["Description"] = description;
                }
            }
            log.Debug("检查完成");

            // If Tag holds no JToken and all fields are valid, no message is shown and null is
            // returned, which the caller cannot tell apart from a failed check.
            if(message != null && message.Length > 0)
            {
                // Shown modal to the window on top of GUIStack, not to this control.
                MessageBox.Show(GUIStack.Peek(),
                                message,
                                messageBoxTitle,
                                MessageBoxButtons.OK, 
                                MessageBoxIcon.Error);
                return null;
            }
            return tagJToken;
        }

        

        /// <summary>
        /// Reloads the device types whenever the user picks another brand; skipped while RenderUI
        /// has ShieldEvent set.
        /// </summary>
        private void brandCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(!ShieldEvent)
            {
                ShieldEvent = true;

                // The list is cleared before the request, so a failed or empty request leaves it
                // empty.
                this.deviceTypeCBB.Items.Clear();

                //为设备类型下拉框加载项
                string brand = brandCBB.SelectedValue as string;
                if(brand != null && brand.Length > 0)
                {
                    //查询并绑定设备类型
                    log.Debug("调用配置模块获取PLC设备类型列表");
                    JArray deviceTypeJArray = null;
                    this.ServerClient.CreateRequest("/Config/P500PLC/GetDeviceTypeList", brand)
                                    .Success(delegate(object deviceTypeListObject)
                                    {
                                        log.Debug("配置模块成功获取PLC设备类型列表");
                                        deviceTypeJArray = deviceTypeListObject as JArray;
                                    })
                                    .Error(delegate(Exception ex)
                                    {
                                        log.Error(ex, "配置模块未能成功获取PLC设备类型列表");
                                    })
                                    .Request();
                    // The first type is selected by default, then the Tag's DeviceType is applied
                    // over it below.
                    if(deviceTypeJArray != null && deviceTypeJArray.Count > 0)
                    {
                        foreach(JToken deviceTypeJToken in deviceTypeJArray)
                        {
                            string name = deviceTypeJToken.Value<string>("Name");
                            this.deviceTypeCBB.Items.Add(name);
                        }
                        //默认选中第一项
                        deviceTypeCBB.SelectedIndex = 0;
                    }
                }

                //显示编辑对象
                JToken tagJToken = this.Tag as JToken;
                // The Tag still holds the DeviceType saved for the port, not one from the new
                // brand; Check writes the chosen value only when the user confirms.
                if(tagJToken != null)
                {
                    //获取属性值
                    string deviceType = tagJToken.Value<string>("DeviceType");
                    this.deviceTypeCBB.SelectedItem = deviceType;
                }
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// RenderUI runs on Load, so Tag, ServerClient and the other resources must be set before
        /// the control is shown.
        /// </summary>
        private void UpdateCOMPortPageControl_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }
    }
}
