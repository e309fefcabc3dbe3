/*
 * Limits edits to MQTT system variables. BeforeChange rejects any change of name, data type or
 * address with an error box and Cancel. Otherwise it passes the remaining editable fields to the
 * business module through the event server. The old values come from the JToken the caller gives,
 * and the new ones from the Variable passed by reference.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.Observers.Impl
{
    [AppService(Name = "SytavikMQTTSystemVariableObserver", Type = typeof(ISytavikMQTTSystemVariableObserver))]
    public class SytavikMQTTSystemVariableObserverImpl : ISytavikMQTTSystemVariableObserver
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 语言辅助
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// 变量变更前，要通知变量变更观察者
        /// </summary>
        /// <param name="oldVariableJToken">修改前的变量JToken</param>
        /// <param name="NewVariable">修改后的变量</param>
        /// <param name="Cancel">是否取消, 默认否</param>
        public void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel)
        {
            // Address in the old JSON is compared with IecAddress on the new Variable. The
            // comparisons use string !=, which is ordinal and case-sensitive, and null differs
            // from an empty string. For example, renaming "a" to "A" is rejected.
            String oldVariableName = oldVariableJToken.Value<String>("Name");
            String oldVariableDataType = oldVariableJToken.Value<String>("DataType");
            String oldVariableAddress = oldVariableJToken.Value<String>("Address");
            
            // All the messages are translated up front, even though at most one is shown.
            String nameErrorMessage = LanguageHelper.Translate("${MQTT.Observer.Variable.NameError}");
            String dataTypeErrorMessage = LanguageHelper.Translate("${MQTT.Observer.Variable.DataTypeError}");
            String addressErrorMessage = LanguageHelper.Translate("${MQTT.Observer.Variable.AddressError}");
            String caption = LanguageHelper.Translate("${MQTT.MessageType.Error}");

            // The checks run in the order name, data type, address, and stop at the first
            // mismatch, so one call shows at most one message box.
            if(oldVariableName != NewVariable.Name)
            {
                MessageBox.Show(nameErrorMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Cancel = true;
            }
            else if(oldVariableDataType != NewVariable.DataType)
            {
                MessageBox.Show(dataTypeErrorMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Cancel = true;
            }
            else if(oldVariableAddress != NewVariable.IecAddress)
            {
                MessageBox.Show(addressErrorMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Cancel = true;
            }
            else
            {
                // Only OPC, InitialValue (sent as DefaultValue) and Comment (sent as Description)
                // are sent, keyed by the old DataId as VariableId. Cancel stays as it was passed
                // in.
                String sourceDataId = oldVariableJToken.Value<String>("DataId");

                log.Debug("调用业务模块修改创恒MQTT系统变量");
                JToken updateVariableArgData = new JObject();
                updateVariableArgData["VariableId"] = sourceDataId;
                updateVariableArgData["OPC"] = NewVariable.OPC;
                updateVariableArgData["DefaultValue"] = NewVariable.InitialValue;
                updateVariableArgData["Description"] = NewVariable.Comment;
                IEventServerClient updateVariableReqHandle = ServerClient.CreateRequest("/Business/Observer/MQTT/Sytavik/System/UpdateVariable", updateVariableArgData);
                updateVariableReqHandle.Success((_) =>
                {
                    log.Debug("业务模块成功修改创恒MQTT系统变量");
                });
                updateVariableReqHandle.Error((ex) =>
                {
                    log.Error(ex, "业务模块未能成功修改创恒MQTT系统变量");
                });
                // Failures are only logged, and nothing here sets Cancel when the update request
                // errors.
                updateVariableReqHandle.Request();
            }
        }
    }
}
