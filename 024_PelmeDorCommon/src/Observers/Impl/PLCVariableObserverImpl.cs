/*
 * Checks an edit of a variable before it is applied: BeforeChange compares the old variable JSON
 * with the proposed Variable, rejects a changed data type or address with an error box, and
 * otherwise asks the event server whether a new name is taken before sending the update request.
 * Both server calls are built as Success/Error chains on ServerClient and fired with Request().
 */
using System;

using Mimevan.Tools;
using Mimevan.Tools.Bus;
using Mimevan.Tools.App;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using NLog;
using SYRITIALib;

using Newtonsoft.Json.Linq;

using TorvoLin;


using PelmeDor.Common;

namespace PelmeDor.Common.Observers.Impl {
    [AppService(Name = "PLCVariableObserver", Type = typeof(IPLCVariableObserver))]
    public class PLCVariableObserverImpl : IPLCVariableObserver {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        public void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel) {
            String dataId = oldVariableJToken.Value<String>("DataId");
            String variableName = oldVariableJToken.Value<String>("Name");
            String variableDataType = oldVariableJToken.Value<String>("DataType");
            String variableAddress = oldVariableJToken.Value<String>("Address");

            String NameRepeat = LanguageHelper.Translate("${PLC.Observer.Variable.NameRepeat}");
            String ErrorDataType = LanguageHelper.Translate("${PLC.Observer.Variable.DataTypeError}");
            String ErrorAddress = LanguageHelper.Translate("${PLC.Observer.Variable.AddressError}");

            String Title = LanguageHelper.Translate("${PLC.MessageType.Error}");

            // Checks run in order and stop at the first mismatch: if both data type and address
            // differ, only the data-type error is shown.
            if(variableDataType != NewVariable.DataType) {
                System.Windows.Forms.MessageBox.Show(ErrorDataType, Title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                Cancel = true;
            } else if(variableAddress != NewVariable.IecAddress) {
                System.Windows.Forms.MessageBox.Show(ErrorAddress, Title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                Cancel = true;
            } else {
                if(variableName != NewVariable.Name) {
                    String name = NewVariable.Name;

                    log.Debug("调用全局变量管理模块检查变量名称是否重复");
                    // repeat starts false and is read right after Request() returns, so a
                    // duplicate is caught only if the Success callback has run by then; an Error
                    // callback leaves it false and the update still goes out.
                    bool repeat = false;
                    JToken requestParam = new JObject();
                    requestParam["Name"] = name;
                    requestParam["DataId"] = dataId;
                    ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", requestParam).Success(delegate (Object repeatObject) {
                        log.Debug("全局变量管理模块成功检查变量名称是否重复");
                        repeat = (bool)repeatObject;
                    }).Error(delegate (Exception ex) {
                        log.Error(ex, "全局变量管理模块未能成功检查变量名称是否重复");
                    }).Request();

                    if(repeat) {
                        System.Windows.Forms.MessageBox.Show(NameRepeat, Title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        Cancel = true;
                        // Returning here skips the update request, so a rejected rename sends no
                        // update.
                        return;
                    }
                }

                log.Debug("调用业务模块修改PLC变量");
                // Only the identity and the editable fields are sent; data type and address are
                // left out because the checks above require them unchanged.
                JToken parameters = new JObject();
                parameters["VariableId"] = dataId;
                parameters["Name"] = NewVariable.Name;
                parameters["OPC"] = NewVariable.OPC;
                parameters["DefaultValue"] = NewVariable.InitialValue;
                parameters["Description"] = NewVariable.Comment;
                // Cancel stays false even if this request fails; the failure is only logged.
                ServerClient.CreateRequest("/Business/Observer/PLC/UpdateVariable", parameters).Success(delegate (Object _) {
                    log.Debug("业务模块成功修改PLC变量");
                }).Error(delegate (Exception ex) {
                    log.Error(ex, "业务模块未能成功修改PLC变量");
                }).Request();
	        }
        }
    }
}
