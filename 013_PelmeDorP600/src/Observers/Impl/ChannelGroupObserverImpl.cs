/*
 * Vets a channel group rename before it is applied. A non-empty new name is sent with the old
 * group's DataId to the group repeat-check endpoint, and a reported duplicate shows a translated
 * error box and sets Cancel. Otherwise the old id and the new name are posted to the business
 * update-module endpoint. Both requests go through the injected ServerClient, and texts come from
 * the injected LanguageHelper, so both fields must be set before BeforeChange runs.
 */
using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;
using NLog;


using TorvoLin;
using System.Windows.Forms;
using SYRITIALib;

namespace PelmeDor.P600.Observers.Impl
{
    /// <summary>
    /// 通道分组观察服务
    /// </summary>
    [AppService(Name = "ChannelGroupObserver", Type = typeof(IChannelGroupObserver))]
    public class ChannelGroupObserverImpl : IChannelGroupObserver
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        public void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel)
        {
            

            // An empty new group name skips both the check and the notification.
            string newGroupName = NewVariableGroup.Name;

            if (string.IsNullOrEmpty(newGroupName))
            {
                return;
            }

            // The old group's DataId is used as DataId in the check and again as ModuleId in the
            // update request below.
            string oldGroupId = oldGroupJToken.Value<string>("DataId");

            log.Debug("调用全局变量管理模块检查变量分组名称是否重复");

            bool repeat = false;
            JToken repeatCheckJtoken = new JObject();
            repeatCheckJtoken["Name"] = newGroupName;
            repeatCheckJtoken["DataId"] = oldGroupId;
            ServerClient.CreateRequest("/CALVOMEX/Repeat/Group/Check", repeatCheckJtoken)
                .Success((object repeatObject) =>
                 {
                     log.Debug("全局变量管理模块成功检查变量分组名称是否重复");
                     repeat = (bool)repeatObject;
                 })
                 .Error((Exception ex) =>
                 {
                     log.Error(ex, "全局变量管理模块未能成功检查变量分组名称是否重复");
                 }).Request();
            // repeat stays false unless the Success callback has set it by the time Request()
            // returns; the Error callback only logs, so a failed check lets the rename go ahead.
            if (repeat)
            {
                string message = LanguageHelper.Translate("${P600.Channel.Observer.Group.VariableGroupNameRepeat}");
                string header = LanguageHelper.Translate("${P600.Channel.MessageType.Warning}");
                MessageBox.Show(message, header, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Cancel = true;
                return;
            }

            log.Debug("调用业务模块修改通道分组");

            
            // The update request is sent only when the name is non-empty and not reported as a
            // duplicate.
            JToken updateModuleJToken = new JObject();
            updateModuleJToken["ModuleId"] = oldGroupId;
            updateModuleJToken["Name"] = newGroupName;

            
            // A failed update is only logged; Cancel stays false, so the rename itself is not
            // refused.
            ServerClient.CreateRequest("/Business/Observer/Channel/Group/UpdateModule", updateModuleJToken)
                .Success((object _) =>
                {
                    log.Debug("业务模块成功修改通道分组");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "业务模块未能成功修改通道分组");
                }).Request();

        }

    }
}
