/*
 * Checks an edit to a channel variable before it is applied and, when the edit is allowed, sends
 * the edited fields to the business module. The old values come from the JToken and the new ones
 * from the Variable passed by ref. A change of data type or address is always refused, and a
 * change of name is refused when the server's repeat check reports the name as taken. Each refusal
 * shows a localized error box, sets Cancel and returns before any update is sent.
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
    [AppService(Name = "ChannelObserver", Type = typeof(IChannelObserver))]
    public class ChannelObserverImpl : IChannelObserver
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


        public void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel)
        {
            // DataId of the variable before the edit; it is sent as DataId to the name check and
            // as ChannelId to the update.
            string channelId = oldVariableJToken.Value<string>("DataId");
            string oldName = oldVariableJToken.Value<string>("Name");
            string oldDataType = oldVariableJToken.Value<string>("DataType");
            string oldAddress = oldVariableJToken.Value<string>("Address");

            // All four texts are translated up front, even on paths that show none of them.
            string msg1 = LanguageHelper.Translate("${P500.Channel.Observer.NameRepeat}");
            string msg2 = LanguageHelper.Translate("${P500.Channel.Observer.DataTypeError}");
            string msg3 = LanguageHelper.Translate("${P500.Channel.Observer.AddressError}");
            string title = LanguageHelper.Translate("${P500.Channel.MessageType.Error}");

            // Plain string comparison: a null old value against a non-null new value also counts
            // as a change and is refused.
            if (oldDataType != NewVariable.DataType)
            {
                System.Windows.Forms.MessageBox.Show(msg2, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                Cancel = true;
                return;
            }

            if (oldAddress != NewVariable.IecAddress)
            {
                System.Windows.Forms.MessageBox.Show(msg3, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                Cancel = true;
                return;
            }

            // Only a changed name is checked, so saving with the same name never calls the repeat
            // check.
            if (oldName != NewVariable.Name)
            {
                string name = NewVariable.Name;
                log.Debug("调用全局变量管理模块检查变量名称是否重复");
                // Stays false if the check fails, which lets the rename continue to the update
                // below.
                bool repeat = false;
                JToken data = new JObject();
                data["Name"] = name;
                data["DataId"] = channelId;
                ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", data)
                    .Success(repeatObject => {
                        log.Debug("全局变量管理模块成功检查变量名称是否重复");
                        repeat = (bool)repeatObject;
                    }).Error(ex => {
                        log.Error(ex, "全局变量管理模块未能成功检查变量名称是否重复");
                    }).Request();

                if (repeat)
                {
                    System.Windows.Forms.MessageBox.Show(msg1, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    Cancel = true;
                    return;
                }
            }

            // Reached when no rule cancelled the edit. The update carries the name, the OPC flag,
            // InitialValue as DefaultValue and Comment as Description; if it fails, the failure is
            // only logged and never cancels the edit.
            log.Debug("调用业务模块修改通道");
            JToken param = new JObject();
            param["ChannelId"] = channelId;
            param["Name"] = NewVariable.Name;
            param["OPC"] = NewVariable.OPC;
            param["DefaultValue"] = NewVariable.InitialValue;
            param["Description"] = NewVariable.Comment;
            ServerClient.CreateRequest("/Business/Observer/Channel/UpdateChannel", param)
                .Success(_ =>
                {
                    log.Debug("业务模块成功修改通道");
                }).Error(ex =>
                {
                    log.Error(ex, "业务模块未能成功修改通道");
                }).Request();
        }
    }


}
