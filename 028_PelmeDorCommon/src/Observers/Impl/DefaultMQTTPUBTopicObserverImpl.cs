/*
 * Checks a change to a variable group before it is applied. A new name that the global variable
 * service reports as a duplicate is rejected, and an accepted name is sent to the business module
 * as the default MQTT publish topic name. BeforeChange first calls the repeat-check endpoint; on a
 * duplicate it shows a translated error box, sets Cancel and stops. Otherwise it sends the update
 * request and sets Cancel if that request reports an error. Both requests identify the group by
 * the DataId taken from the old JSON.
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
    [AppService(Name = "DefaultMQTTPUBTopicObserver", Type = typeof(IDefaultMQTTPUBTopicObserver))]
    public class DefaultMQTTPUBTopicObserverImpl : IDefaultMQTTPUBTopicObserver
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        public void BeforeChange(JToken oldGroupJToken, ref SYRITIALib.VariableGroup NewVariableGroup, ref bool Cancel)
        {
            string varGroupName = NewVariableGroup.Name;
            if (String.IsNullOrEmpty(varGroupName)) //变量分组的名称为空，不需要检查名称是否重复
            {
                return;
            }
            // The same DataId goes to the repeat check as DataId and to the update request as
            // TopicId.
            string varGroupDataId = oldGroupJToken.Value<string>("DataId");
            log.Debug("调用全局变量管理模块检查变量分组名称是否重复");
            bool repeat = false;
            JToken parameterGroup01JToken = new JObject();
            parameterGroup01JToken["Name"] = varGroupName;
            parameterGroup01JToken["DataId"] = varGroupDataId;
            // repeat is read right after Request() returns, so it reflects the check only if the
            // callbacks have run by then. If the check request errors, repeat stays false and the
            // change moves on to the update.
            ServerClient.CreateRequest("/CALVOMEX/Repeat/Group/Check", parameterGroup01JToken)
                .Success(repeatObject =>
                {
                    log.Debug("全局变量管理模块成功检查变量分组名称是否重复");
                    repeat = (bool)repeatObject;
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量管理模块未能成功检查变量分组名称是否重复");
                })
                .Request();
            if (repeat)
            {
                //弹框提示
                string message = LanguageHelper.Translate("${MQTT.Default.Observer.Group.NameRepeat}");
                string type = LanguageHelper.Translate("${MQTT.Default.MessageType.Error}");
                MessageBox.Show(message, type, MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Cancel is a ref flag the caller receives back to reject the change. Returning
                // here also skips the topic update.
                Cancel = true;
                return;
            }
            // This point is reached only for a non-empty name that was not reported as a
            // duplicate.
            log.Debug("调用业务模块修改默认MQTT发布主题");
            JToken parameterGroup02JToken = new JObject();
            parameterGroup02JToken["TopicId"] = varGroupDataId;
            parameterGroup02JToken["Name"] = varGroupName;
            // Failure here is logged and sets Cancel, so the edit is rejected if the business
            // update failed.
            bool updateFailed = false;
            ServerClient.CreateRequest("/Business/Observer/MQTT/Default/PUB/UpdateTopic", parameterGroup02JToken)
                .Success(_ =>
                {
                    log.Debug("业务模块成功修改默认MQTT发布主题");
                })
                .Error(ex =>
                {
                    log.Error(ex, "业务模块未能成功修改默认MQTT发布主题");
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
