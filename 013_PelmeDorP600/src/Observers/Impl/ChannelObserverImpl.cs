/*
 * Vets an edit to a channel variable before it is applied. A change of DataType or IecAddress is
 * refused outright. A changed name is checked for duplicates through the injected ServerClient.
 * Any refusal shows a translated error box and sets Cancel. An accepted edit is forwarded to the
 * business update-channel endpoint with the new name, OPC value, initial value and comment.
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
    /// 通道观察服务
    /// </summary>
    [AppService(Name = "ChannelObserver", Type = typeof(IChannelObserver))]
    public class ChannelObserverImpl : IChannelObserver
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        public void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel)
        {
            string oldName = oldVariableJToken.Value<string>("Name");
            string oldDataType = oldVariableJToken.Value<string>("DataType");
            string oldAddress = oldVariableJToken.Value<string>("Address");


            // All texts are translated before any check, so each refusal branch below only has to
            // show a box; the one error header is shared by all three refusals.
            string nameRepeatMessage = LanguageHelper.Translate("${P600.Channel.Observer.Variable.NameRepeat}");
            string dataTypeEditErrorMessage = LanguageHelper.Translate("${P600.Channel.Observer.Variable.DataTypeEditError}");
            string addressEditErrorMessage = LanguageHelper.Translate("${P600.Channel.Observer.Variable.AddressEditError}");
            string head = LanguageHelper.Translate("${P600.Channel.MessageType.Error}");

            // Checks run in a fixed order, data type first and then address. An edit that changes
            // both therefore reports only the data-type error, and nothing is sent to the server.
            if(oldDataType != NewVariable.DataType)
            {
                MessageBox.Show(dataTypeEditErrorMessage, head, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Cancel = true;
                return;
            }

            // Reached only when the data type is unchanged; the old token's Address is compared
            // with the new IecAddress.
            if(oldAddress != NewVariable.IecAddress)
            {
                MessageBox.Show(addressEditErrorMessage, head, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Cancel = true;
                return;
            }

            // The old variable's DataId identifies the channel both in the duplicate check and as
            // ChannelId in the update request.
            string oldVariableId = oldVariableJToken.Value<string>("DataId");

            // The duplicate check runs only when the name actually changed, so edits to OPC,
            // initial value or comment alone skip this server round trip.
            if (oldName != NewVariable.Name)
            {

                string newVariableName = NewVariable.Name;
                
                log.Debug("调用全局变量管理模块检查变量名称是否重复");

                bool repeat = false;
                JToken repeatCheckJtoken = new JObject();
                repeatCheckJtoken["Name"] = newVariableName;
                repeatCheckJtoken["DataId"] = oldVariableId;
                ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", repeatCheckJtoken)
                    .Success((object repeatObject) =>
                    {
                        log.Debug("全局变量管理模块成功检查变量名称是否重");
                        repeat = (bool)repeatObject;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "全局变量管理模块未能成功检查变量名称是否重");
                    }).Request();

                // repeat is read right after Request() returns; if the Error callback ran instead
                // of Success, it is still false and the edit proceeds.
                if (repeat)
                {
                    MessageBox.Show(nameRepeatMessage, head, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Cancel = true;
                    return;
                }
            }

            log.Debug("调用业务模块修改通道");

            // Sent for every accepted edit, not only for renames, and it carries all the editable
            // fields.
            JToken channelEditNameNotifyJtoken = new JObject();
            channelEditNameNotifyJtoken["ChannelId"] = oldVariableId;
            channelEditNameNotifyJtoken["Name"] = NewVariable.Name;
            channelEditNameNotifyJtoken["OPC"] = NewVariable.OPC;
            channelEditNameNotifyJtoken["DefaultValue"] = NewVariable.InitialValue;
            channelEditNameNotifyJtoken["Description"] = NewVariable.Comment;
            // A failure here is only logged and Cancel is left unchanged.
            ServerClient.CreateRequest("/Business/Observer/Channel/UpdateChannel", channelEditNameNotifyJtoken)
                .Success((object _) =>
                {
                    log.Debug("业务模块成功修改通道");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "业务模块未能成功修改通道");
                }).Request();

        }

    }
}
