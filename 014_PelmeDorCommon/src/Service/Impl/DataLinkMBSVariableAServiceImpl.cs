/*
 * Adds one MBS variable in three dependent steps. It asks the config route to merge DataType,
 * AddrOffset and BitOffset into an address, stores the variable with that address through the
 * database route, and, once an id comes back, registers a matching global variable through the
 * injected CALVOMEX helper. Parent and group data come from addVariableParam, and the variable
 * fields come from variableJToken. The C, E and H services call this once per variable, and a null
 * return tells them nothing was stored. The server client, translator, GUI logger and helper are
 * injected as AppResource fields and must be set before AddVariable runs.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSVariableAService", Type = typeof(IDataLinkMBSVariableAService))]
    public class DataLinkMBSVariableAServiceImpl : IDataLinkMBSVariableAService
    {

        static Logger log = LogManager.GetCurrentClassLogger();

        //---------------------------------------------------------------------------------------

        #region <<AppResource>>

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("LoggerGUI")]
        public TorvoLin.ILoggerGUI LoggerGUI;

        /// <summary>
        /// Receives the global-variable registration, which runs only after the database insert has
        /// returned an id.
        /// </summary>
        [AppResource("DataLinkMBSVariableCALVOMEXHelper")]
        public IDataLinkMBSVariableCALVOMEXHelper CALVOMEXHelper;

        #endregion

        //---------------------------------------------------------------------------------------

        public string AddVariable(JToken addVariableParam, JToken variableJToken)
        {
            log.Debug("添加MBS变量...");

            string variableId = null;

            {
                {
                    // string.Format below supplies only the variable name, so this translated
                    // format may use no placeholder beyond {0}.
                    string showMsgFmt = LanguageHelper.Translate("${MBS.Component.AddVariable}");

                    // ParentId is the owning MBS, and GGroupId and GGroupName name the global
                    // group. The callers set these: C and H use the MBS id and its GlobalName.
                    string mbsId = addVariableParam.Value<string>("ParentId");
                    string mbsGroupId = addVariableParam.Value<string>("GGroupId");
                    string mbsGroupName = addVariableParam.Value<string>("GGroupName");

                    string name = variableJToken.Value<string>("Name");
                    string dataType = variableJToken.Value<string>("DataType");
                    string ioType = variableJToken.Value<string>("IOType");
                    // The offsets go unchanged to both the address merge and the database insert,
                    // so the stored offsets always match the address computed from them.
                    int addrOffset = variableJToken.Value<int>("AddrOffset");
                    int bitOffset = variableJToken.Value<int>("BitOffset");
                    bool opc = variableJToken.Value<bool>("OPC");
                    int orderNumber = variableJToken.Value<int>("OrderNumber");
                    string description = variableJToken.Value<string>("Description");

                    log.Debug("调用配置模块获取MBS地址");
                    string address = null;
                    // A separate flag is needed because only the Error callback sets it. A merge
                    // that succeeds with a non-string reply leaves address null without setting
                    // the flag, and the insert then goes ahead with a null Address.
                    bool addressFailed = false;

                    {
                        JToken mergeJToken = new JObject();
                        mergeJToken["DataType"] = dataType;
                        mergeJToken["AddrOffset"] = addrOffset;
                        mergeJToken["BitOffset"] = bitOffset;

                        // The address string is computed from DataType and the two offsets. If
                        // this request fails, the variable is not added.
                        ServerClient.CreateRequest("/Config/MBS/Address/Merge", mergeJToken).Success((addressObject) =>
                        {
                            log.Debug("配置模块成功获取MBS地址");
                            address = addressObject as string;

                        }).Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取MBS地址");
                            addressFailed = true;

                        }).Request();
                    }

                    // Returning here, before the GUI message and the insert, means no database row
                    // and no global variable exist for a variable whose address could not be
                    // computed.
                    if (addressFailed)
                    {
                        log.Error("无法添加MBS变量");
                        return null;
                    }

                    // The progress message is shown only once the address is known, so an
                    // abandoned add shows nothing in the GUI.
                    string showMessage = string.Format(showMsgFmt, name);
                    LoggerGUI.ShowMessage(showMessage);

                    log.Debug("调用数据库模块添加MBS变量");

                    {
                        // The insert payload repeats the input fields plus the merged Address.
                        // GGroupId and GGroupName are not sent here; they go only to the global
                        // variable.
                        JToken addJToken = new JObject();
                        addJToken["ParentId"] = mbsId;
                        addJToken["Name"] = name;
                        addJToken["DataType"] = dataType;
                        addJToken["IOType"] = ioType;
                        addJToken["Address"] = address;
                        addJToken["AddrOffset"] = addrOffset;
                        addJToken["BitOffset"] = bitOffset;
                        addJToken["OPC"] = opc;
                        addJToken["OrderNumber"] = orderNumber;
                        addJToken["Description"] = description;

                        ServerClient.CreateRequest("/MBS/AddVariable", addJToken).Success((variableIdObject) =>
                        {
                            log.Debug("数据库模块成功添加MBS变量");
                            variableId = variableIdObject as string;

                        }).Error((ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功添加MBS变量");

                        }).Request();
                    }

                    // An empty id is handled like a failed insert: no global variable is
                    // registered, and the same null or empty value is returned to the caller.
                    if (string.IsNullOrEmpty(variableId))
                    {
                        log.Error("无法添加MBS变量");
                    }
                    else
                    {
                        log.Debug("添加MBS变量的全局变量");

                        // The global variable refers back to the stored row through DataId.
                        // Address and offsets are not passed, because the helper sets its own
                        // fixed values for them.
                        JToken gvmParam = new JObject();
                        gvmParam["GroupId"] = mbsGroupId;
                        gvmParam["GroupName"] = mbsGroupName;
                        gvmParam["DataId"] = variableId;
                        gvmParam["Name"] = name;
                        gvmParam["DataType"] = dataType;
                        gvmParam["OPC"] = opc;
                        gvmParam["Description"] = description;

                        CALVOMEXHelper.AddVariable(gvmParam);
                    }
                }
            }

            log.Debug("添加完成");
            return variableId;
        }
    }
}
