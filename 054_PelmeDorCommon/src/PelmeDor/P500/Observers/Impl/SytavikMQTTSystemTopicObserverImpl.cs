/*
 * Before a system-topic variable group is renamed, this code checks the new name for duplicates
 * with one event server request and, if the name is free, sends a second request to a business
 * endpoint to rename the matching topic. The old group's DataId is the topic id sent in both
 * requests. A duplicate stops the change through the ref Cancel flag.
 */
using System.Windows.Forms;
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.P500.Observers.Impl {
    [AppService(Name = "SytavikMQTTSystemTopicObserver", Type = typeof(ISytavikMQTTSystemTopicObserver))]
    public class SytavikMQTTSystemTopicObserverImpl : ISytavikMQTTSystemTopicObserver {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// An empty or null new name returns at once without setting Cancel, so the change is
        /// neither blocked nor forwarded.
        /// </summary>
        public void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel) {
            string groupName = NewVariableGroup.Name;
            if (string.IsNullOrEmpty(groupName)) {
                return; // 创恒MQTT系统主题的主题名称不能为空，如果传入空的主题名称参数，则直接返回
            }
            string topicId = oldGroupJToken.Value<string>("DataId");

            // 检查修改后的变量分组名称是否重复
            log.Debug("调用全局变量管理模块检查变量分组名称是否重复");
            // repeat starts false and only the success callback sets it, so an error in the
            // duplicate check lets the method go on to the update request.
            bool repeat = false;
            JToken repeatJToken = new JObject();
            repeatJToken["Name"] = groupName;
            repeatJToken["DataId"] = topicId;
            ServerClient.CreateRequest("/CALVOMEX/Repeat/Group/Check", repeatJToken).Success((repeatObject) => {
                log.Debug("全局变量管理模块成功检查变量分组名称是否重复");
                repeat = (bool)repeatObject;
            }).Error((ex) => {
                log.Error(ex, "全局变量管理模块未能成功检查变量分组名称是否重复");
            }).Request();

            //  如果变量分组名称重复，则提示用户，并取消后面的继续操作
            if (repeat) {
                string text = LanguageHelper.Translate("${MQTT.Observer.Group.NameRepeat}");
                string caption = LanguageHelper.Translate("${MQTT.MessageType.Error}");
                MessageBox.Show(text, caption,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                Cancel = true;
                return;
            }

            // 当值发生变更时，调用业务模块进行修改
            log.Debug("调用业务模块修改创恒MQTT系统主题");
            // The update carries the old DataId as TopicId, so the topic keeps its id and only its
            // name changes.
            JToken updateTopicJToken = new JObject();
            updateTopicJToken["TopicId"] = topicId;
            updateTopicJToken["Name"] = groupName;
            ServerClient.CreateRequest("/Business/Observer/MQTT/Sytavik/System/UpdateTopic", updateTopicJToken).Success((_) => {
                log.Debug("业务模块成功修改创恒MQTT系统主题");
            }).Error((ex) => {
                log.Error(ex, "业务模块未能成功修改创恒MQTT系统主题");
            }).Request();
        }
    }
}
