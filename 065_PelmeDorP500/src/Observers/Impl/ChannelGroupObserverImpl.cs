/*
 * Guards the renaming of a variable group. Before the change is applied, BeforeChange asks the
 * server's repeat check whether the new name is already taken. If it is, the method shows a
 * localized error box and cancels the change; otherwise it sends the new name to the business
 * module so the matching channel group is renamed. Both calls go through the injected event server
 * client, and their results are read as soon as Request() returns.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using TorvoLin;

namespace PelmeDor.P500.Observers.Impl
{
    [AppService(Name = "ChannelGroupObserver", Type = typeof(IChannelGroupObserver))]
    public class ChannelGroupObserverImpl : IChannelGroupObserver
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient = null;

        /// <summary>
        /// 语言提供器
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;

        public void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel)
        {
            string groupName = NewVariableGroup.Name;
            // An empty or null new name skips both server calls and leaves Cancel untouched.
            if (string.IsNullOrEmpty(groupName))
            {
                return;
            }

            // DataId of the group before the change; it identifies the group in both requests,
            // sent as DataId to the check and as ModuleId to the update.
            string groupId = oldGroupJToken.Value<string>("DataId");

            log.Debug("调用全局变量管理模块检查变量分组名称是否重复");
            // Stays false when the check request fails, so a server error lets the rename go
            // through to the update.
            bool repeat = false;
            JToken inObj = new JObject();
            inObj["Name"] = groupName;
            inObj["DataId"] = groupId;
            ServerClient
                .CreateRequest("/CALVOMEX/Repeat/Group/Check", inObj)
                .Success(repeatObject =>
                {
                    log.Debug("公共模块成功获取变量分组");
                    repeat = (bool)repeatObject;
                })
                .Error(ex =>
                {
                    log.Error(ex, "公共模块未能成功获取变量分组");
                })
                .Request();

            // Read straight after Request(); only a result delivered through the Success callback
            // before this point can cancel the change.
            if (repeat)
            {
                string msg = LanguageHelper.Translate("${P500.Channel.Observer.Group.NameRepeat}");
                string title = LanguageHelper.Translate("${P500.Channel.MessageType.Error}");
                System.Windows.Forms.MessageBox.Show(msg, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                // Setting Cancel through the ref parameter tells the caller to drop the new group
                // values; no update request is sent on this path.
                Cancel = true;
            }
            else
            {
                log.Debug("调用业务模块修改通道分组");
                JToken data = new JObject();
                data["ModuleId"] = groupId;
                data["Name"] = groupName;
                ServerClient
                    .CreateRequest("/Business/Observer/Channel/Group/UpdateModule", data)
                    .Success(_ =>
                    {
                        log.Debug("业务模块成功修改通道分组");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功修改通道分组");
                    })
                    .Request();
            }
        }

    }


}
