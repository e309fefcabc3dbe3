/*
 * Checks edits to MQTT variables before they apply. BeforeChange lets the name change only if the
 * event server reports no repeat, and cancels with an error box otherwise. It then sends the full
 * set of edited fields to the business module. Unlike the system variable observer, name and data
 * type may change here.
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
    [AppService(Name = "SytavikMQTTVariableObserver", Type = typeof(ISytavikMQTTVariableObserver))]
    public class SytavikMQTTVariableObserverImpl : ISytavikMQTTVariableObserver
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
            // DataId from the old JSON keys both requests: it goes as DataId in the repeat check
            // and as VariableId in the update.
            String oldVariableName = oldVariableJToken.Value<String>("Name");
            String sourceDataId = oldVariableJToken.Value<String>("DataId");
            String repeatErrorMessage = LanguageHelper.Translate("${MQTT.Observer.Variable.NameRepeat}");
            String caption = LanguageHelper.Translate("${MQTT.MessageType.Error}");

            // 检查新修改的名称是否会与其他变量名称重复
            if(oldVariableName != NewVariable.Name)
            {
                // The check runs only when the name differs under string !=, which is ordinal and
                // case-sensitive. A case-only rename such as "a" to "A" is therefore checked as
                // well.
                String newVariableName = NewVariable.Name;
                log.Debug("调用全局变量管理模块检查变量名称是否重复");
                // repeat holds the result only if the Success callback has run by the time Request
                // returns. If the check errors, it stays false and the update goes ahead.
                bool repeat = false;
                JToken variableNameCheckArgData = new JObject();
                variableNameCheckArgData["Name"] = newVariableName;
                variableNameCheckArgData["DataId"] = sourceDataId;
                IEventServerClient checkingReqHandle = ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", variableNameCheckArgData);
                checkingReqHandle.Success((repeatObject) =>
                {
                    log.Debug("全局变量管理模块成功检查变量名称是否重复");
                    repeat = (bool)repeatObject;
                });
                checkingReqHandle.Error((ex) =>
                {
                    log.Error(ex, "全局变量管理模块未能成功检查变量名称是否重复");
                });
                checkingReqHandle.Request();

                //如果重复则不可以修改，加弹框提示
                if(repeat)
                {
                    MessageBox.Show(repeatErrorMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Cancel = true;
                    // Returning here skips the update request entirely, so a rejected rename
                    // changes nothing on the business side.
                    return;
                }
            }
            
            // This is reached when the name is unchanged or has passed the check. Name and
            // DataType are sent along with OPC, InitialValue as DefaultValue and Comment as
            // Description.
            log.Debug("调用业务模块修改创恒MQTT变量");
            JToken updateVariableArgData = new JObject();
            updateVariableArgData["VariableId"] = sourceDataId;
            updateVariableArgData["Name"] = NewVariable.Name;
            updateVariableArgData["DataType"] = NewVariable.DataType;
            updateVariableArgData["OPC"] = NewVariable.OPC;
            updateVariableArgData["DefaultValue"] = NewVariable.InitialValue;
            updateVariableArgData["Description"] = NewVariable.Comment;
            IEventServerClient updateVariableReqHandle = ServerClient.CreateRequest("/Business/Observer/MQTT/Sytavik/UpdateVariable", updateVariableArgData);
            updateVariableReqHandle.Success((_) =>
            {
                log.Debug("业务模块成功修改创恒MQTT变量");
            });
            updateVariableReqHandle.Error((ex) =>
            {
                log.Error(ex, "业务模块未能成功修改创恒MQTT变量");
            });
            // Cancel is left as it was passed in on this path, so an update error is only logged.
            updateVariableReqHandle.Request();
        }
    }
}
