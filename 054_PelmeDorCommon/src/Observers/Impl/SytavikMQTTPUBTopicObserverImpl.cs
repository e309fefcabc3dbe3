/*
 * Guards renames of a variable group tied to an MQTT publish topic. BeforeChange asks the event
 * server whether the new name repeats and cancels with an error box if it does. Otherwise it sends
 * the new name to the business module as the topic's name. Both calls go through ServerClient with
 * JSON arguments, and their results reach this method only through the Success and Error
 * callbacks.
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
    [AppService(Name = "SytavikMQTTPUBTopicObserver", Type = typeof(ISytavikMQTTPUBTopicObserver))]
    public class SytavikMQTTPUBTopicObserverImpl : ISytavikMQTTPUBTopicObserver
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
        /// <param name="oldGroupJToken">修改前的变量分组JToken</param>
        /// <param name="NewVariableGroup">修改后的变量分组</param>
        public void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel)
        {
            // An empty or null name skips both the repeat check and the topic update. Cancel is
            // left as it came in, so the rename goes ahead without the topic changing.
            String newGroupName = NewVariableGroup.Name;
            if(String.IsNullOrEmpty(newGroupName))
            {
                //不进行重复分组名称检测，允许修改名称为空
            }
            else
            {
                // The old group's DataId is sent as DataId to the check and as TopicId to the
                // update.
                String sourceDataId = oldGroupJToken.Value<String>("DataId");

                log.Debug("调用全局变量管理模块检查变量分组名称是否重复");
                // repeat is read right after Request returns, so it reflects the check only if the
                // Success callback has run by then. On Error it stays false, and the update is
                // sent.
                bool repeat = false;
                JToken groupNameCheckArgData = new JObject();
                groupNameCheckArgData["Name"] = newGroupName;
                groupNameCheckArgData["DataId"] = sourceDataId;
                IEventServerClient checkingReqHandle = ServerClient.CreateRequest("/CALVOMEX/Repeat/Group/Check", groupNameCheckArgData);
                checkingReqHandle.Success((repeatObject) =>
                {
                    log.Debug("全局变量管理模块成功检查变量分组名称是否重复");
                    repeat = (bool)repeatObject;
                });
                checkingReqHandle.Error((ex) =>
                {
                    log.Error(ex, "全局变量管理模块未能成功检查变量分组名称是否重复");
                });
                checkingReqHandle.Request();

                if(repeat) //如果重复则不可以修改，加弹框提示
                {
                    String content = LanguageHelper.Translate("${MQTT.Observer.Group.NameRepeat}");
                    String caption = LanguageHelper.Translate("${MQTT.MessageType.Error}");
                    MessageBox.Show(content, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    // Setting Cancel through the ref parameter tells the caller to drop the
                    // change. No update request is sent in this branch.
                    Cancel = true;
                }
                else
                {
                    log.Debug("调用业务模块修改创恒MQTT发布主题");
                    JToken updateTopicArgData = new JObject();
                    updateTopicArgData["TopicId"] = sourceDataId;
                    updateTopicArgData["Name"] = newGroupName;
                    IEventServerClient updateTopicReqHandle = ServerClient.CreateRequest("/Business/Observer/MQTT/Sytavik/PUB/UpdateTopic", updateTopicArgData);
                    updateTopicReqHandle.Success((_) =>
                    {
                        log.Debug("业务模块成功修改创恒MQTT发布主题");
                    });
                    updateTopicReqHandle.Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功修改创恒MQTT发布主题");
                    });
                    updateTopicReqHandle.Request();
                }
            }
            
        }
    }
}
