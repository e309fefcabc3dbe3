/*
 * Updates MBS variables in three dependent steps per variable. It recomputes the address from
 * DataType, AddrOffset and BitOffset through the config route, writes the variable with that
 * address through "/MBS/UpdateVariable", and then updates the linked global variable through the
 * injected CALVOMEX helper. UpdateVariableList applies the same steps to each array element, in
 * order. The server client, translator, GUI logger and helper are injected as AppResource fields
 * and must be set before either method runs.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportMBSVariableService", Type = typeof(ITransportMBSVariableService))]
    public class TransportMBSVariableServiceImpl : ITransportMBSVariableService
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

        [AppResource("TransportMBSVariableCALVOMEXHelper")]
        public ITransportMBSVariableCALVOMEXHelper CALVOMEXHelper;

        #endregion

        public void UpdateVariable(JToken param)
        {
            log.Debug("修改MBS变量...");

            {
                // The format is filled with the variable name alone, so it may use no placeholder
                // beyond {0}.
                string showMsgFmt = LanguageHelper.Translate("${MBS.Component.UpdateVariable}");

                // Id becomes DataId in the global update, which is how the database row and its
                // global variable stay linked.
                string variableId = param.Value<string>("Id");
                string name = param.Value<string>("Name");
                string dataType = param.Value<string>("DataType");
                int addrOffset = param.Value<int>("AddrOffset");
                int bitOffset = param.Value<int>("BitOffset");
                bool opc = param.Value<bool>("OPC");
                string description = param.Value<string>("Description");

                // The message is shown before the address merge, so it appears even for an update
                // that is then abandoned. The add path in the A service shows its message only
                // after the merge.
                string showMessage = string.Format(showMsgFmt, name);
                LoggerGUI.ShowMessage(showMessage);

                log.Debug("调用配置模块获取MBS地址");
                string address = null;
                // Only the Error callback sets this flag. A merge that succeeds with a non-string
                // reply leaves address null, and the update still goes ahead with a null Address.
                bool addressFailed = false;

                {
                    JToken mergeJToken = new JObject();
                    mergeJToken["DataType"] = dataType;
                    mergeJToken["AddrOffset"] = addrOffset;
                    mergeJToken["BitOffset"] = bitOffset;

                    // The address is recomputed because DataType or the offsets may have changed.
                    // If this request fails, the variable is not updated.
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

                // Returning here skips both the database write and the global update, so the
                // stored variable and its global variable stay as they were.
                if (addressFailed)
                {
                    return;
                }

                log.Debug("调用数据库模块修改MBS变量");

                {
                    // The clone keeps every caller field, including ones not read above, and
                    // overwrites only Address, so the caller's token is left unchanged.
                    JToken updateJToken = param.DeepClone();
                    updateJToken["Address"] = address;

                    ServerClient.CreateRequest("/MBS/UpdateVariable", updateJToken).Success((_) =>
                    {
                        log.Debug("数据库模块成功修改MBS变量");

                    }).Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功修改MBS变量");

                    }).Request();
                }

                log.Debug("修改MBS变量的全局变量");

                {
                    // The global update runs even when the database update failed, because errors
                    // from that request are only logged and nothing here checks for them.
                    JToken updateParam = new JObject();
                    updateParam["DataId"] = variableId;
                    updateParam["Name"] = name;
                    updateParam["DataType"] = dataType;
                    updateParam["OPC"] = opc;
                    updateParam["Description"] = description;

                    CALVOMEXHelper.UpdateVariable(updateParam);
                }
            }

            log.Debug("修改完成");
        }

        public void UpdateVariableList(JArray param)
        {
            log.Debug("修改MBS变量列表...");

            // A null or empty array does nothing. Each element is updated on its own, so an
            // element whose address merge fails is skipped and the remaining elements are still
            // processed.
            if (param != null && param.Count > 0)
            {
                foreach (JToken variableJToken in param)
                {
                    UpdateVariable(variableJToken);
                }
            }

            log.Debug("修改完成");
        }
    }
}
