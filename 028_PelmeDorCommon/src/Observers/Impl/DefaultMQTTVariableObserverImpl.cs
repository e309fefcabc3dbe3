/*
 * Checks edits to a default MQTT variable before they are applied. The data type and IEC address
 * must stay as they were, and a changed name must not be reported as a duplicate. BeforeChange
 * compares the old JSON view with the new variable and stops at the first rule broken, showing a
 * translated error box and setting Cancel without sending any update. When all checks pass, it
 * sends the name, OPC flag, initial value and comment under the old DataId, and sets Cancel if
 * that request reports an error.
 */
using System;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Observers.Impl
{
    [AppService(Name = "DefaultMQTTVariableObserver", Type = typeof(IDefaultMQTTVariableObserver))]
    public class DefaultMQTTVariableObserverImpl : IDefaultMQTTVariableObserver
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        public void BeforeChange(JToken oldVariableJToken, ref SYRITIALib.Variable NewVariable, ref bool Cancel)
        {
            #region 判断修改后的变量是否发生变化，发生变化才做相应处理
            string oldVariableName = oldVariableJToken.Value<string>("Name");
            string dataType = oldVariableJToken.Value<string>("DataType");
            string address = oldVariableJToken.Value<string>("Address");

            // All four messages are translated up front, even when no check fails.
            string nameRepeatMessage = LanguageHelper.Translate("${MQTT.Default.Observer.Variable.NameRepeat}");
            string dataTypeErrorMessage = LanguageHelper.Translate("${MQTT.Default.Observer.Variable.DataTypeError}");
            string addressErrorMessage = LanguageHelper.Translate("${MQTT.Default.Observer.Variable.AddressError}");
            string messageType = LanguageHelper.Translate("${MQTT.Default.MessageType.Error}");
            //弹框提示
            if (dataType != NewVariable.DataType)
            {
                MessageBox.Show(dataTypeErrorMessage, messageType, MessageBoxButtons.OK, MessageBoxIcon.Error);

                Cancel = true;
                return;
            }
            // The old JSON field Address is compared with the variable's IecAddress, so any
            // address edit is refused here.
            if (address != NewVariable.IecAddress)
            {
                MessageBox.Show(addressErrorMessage, messageType, MessageBoxButtons.OK, MessageBoxIcon.Error);

                Cancel = true;
                return;
            }
            string newVariableName = NewVariable.Name;
            string varDataId = oldVariableJToken.Value<string>("DataId");
            // The duplicate check runs only when the name actually changed; an unchanged name goes
            // straight to the update.
            if (oldVariableName != newVariableName)
            {
                log.Debug("调用全局变量管理模块检查变量名称是否重复");
                bool repeat = false;
                JToken parameterVariable01JToken = new JObject();
                parameterVariable01JToken["Name"] = newVariableName;
                parameterVariable01JToken["DataId"] = varDataId;
                // repeat is read after Request() returns. If the check request errors, repeat
                // stays false and the edit proceeds to the update.
                ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", parameterVariable01JToken)
                    .Success(repeatObject =>
                    {
                        log.Debug("全局变量管理模块成功检查变量名称是否重复");
                        repeat = (bool)repeatObject;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "全局变量管理模块未能成功检查变量名称是否重复");
                    })
                    .Request();
                if (repeat)
                {
                    MessageBox.Show(nameRepeatMessage, messageType, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    Cancel = true;
                    return;
                }
            }
            #endregion
            log.Debug("调用业务模块修改默认MQTT变量");
            JToken parameterVariable02JToken = new JObject();
            // The update is keyed by the old DataId. Data type and address are not sent, because
            // the checks above have held them to their old values.
            parameterVariable02JToken["VariableId"] = varDataId;
            parameterVariable02JToken["Name"] = NewVariable.Name;
            parameterVariable02JToken["OPC"] = NewVariable.OPC;
            // InitialValue and Comment are sent under the keys DefaultValue and Description.
            parameterVariable02JToken["DefaultValue"] = NewVariable.InitialValue;
            parameterVariable02JToken["Description"] = NewVariable.Comment;
            // A failed update is logged and cancels the edit.
            bool updateFailed = false;
            ServerClient.CreateRequest("/Business/Observer/MQTT/Default/UpdateVariable", parameterVariable02JToken)
                .Success(_ =>
                {
                    log.Debug("业务模块成功修改默认MQTT变量");
                })
                .Error(ex =>
                {
                    log.Error(ex, "业务模块未能成功修改默认MQTT变量");
                    updateFailed = true;
                })
                .Request();
            if (updateFailed)
            {
                Cancel = true;
            }
        }
    }
}
