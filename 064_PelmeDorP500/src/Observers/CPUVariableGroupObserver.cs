/*
 * Vetoes edits to variable groups by looking each group name up in the shared variable module
 * through the event server. An insert is cancelled when the module already has a group of that
 * name. A delete is cancelled when the group is found there, so module groups can't be removed
 * here. A rename of a module group goes to the handler for its Category. For any other group, the
 * new name is sent to the module's repeat check. Each lookup only logs on failure and leaves its
 * token null, so a failed request never cancels. The After hooks do nothing.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P500.Observers
{
    [AppService(Name = "CPUVariableGroupObserver")]
    public partial class CPUVariableGroupObserver : ISyritiaVariableGroupObserver
    {
        /// <summary>
        /// One static logger is shared by every instance of the observer.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ModBusSlaveDeviceVariableGroupObsesrver")]
        public IModBusSlaveDeviceVariableGroupObsesrver ModBusSlaveObserver;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// Cancel is only ever set to true here; a null or empty name skips the lookup and leaves
        /// the insert allowed.
        /// </summary>
        public void BeforeInsert(SyritiaObjectType ObjectType, ref VariableGroup VariableGroup, ref bool Cancel)
        {
            string groupName = VariableGroup.Name;
            if (groupName != null && groupName.Length > 0)
            {
                log.Debug("调用公共模块获取变量分组");
                JToken groupJToken = null;
                // The token stays null unless the Success callback sets it before the check below.
                // An error is only logged, so it lets the insert through.
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByName", groupName).Success(delegate (object groupObject)
                {
                    log.Debug("公共模块成功获取变量分组");
                    groupJToken = (groupObject as JToken);
                }).Error(delegate (Exception ex)
                {
                    log.Error(ex, "公共模块未能成功获取变量分组");
                }).Request();
                // A non-null token means the module already holds a group with this name, so a
                // second one would duplicate it.
                if (groupJToken != null)
                {
                    string message = LanguageHelper.Translate("${P500.CPU.Observer.Group.NameRepeat}");
                    string caption = LanguageHelper.Translate("${P500.CPU.MessageType.Warning}");
                    // The modal box blocks until the user presses OK, and only then is the insert
                    // cancelled.
                    MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Cancel = true;
                }
            }
        }
        public void AfterInsert(SyritiaObjectType ObjectType, ref VariableGroup VariableGroup)
        {
        }
        /// <summary>
        /// Same lookup as BeforeInsert with the opposite meaning: finding the group proves the
        /// module owns it, and the delete is refused.
        /// </summary>
        public void BeforeDelete(SyritiaObjectType ObjectType, VariableGroup VariableGroup, ref bool Cancel)
        {
            string groupName = VariableGroup.Name;
            if (groupName != null && groupName.Length > 0)
            {
                log.Debug("调用公共模块获取变量分组");
                JToken groupJToken = null;
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByName", groupName).Success(delegate (object groupObject)
                {
                    log.Debug("公共模块成功获取变量分组");
                    groupJToken = groupObject as JToken;
                }).Error(delegate (Exception ex)
                {
                    log.Error(ex, "公共模块未能成功获取变量分组");
                }).Request();
                if (groupJToken != null)
                {
                    string message = LanguageHelper.Translate("${P500.CPU.Observer.Group.DeleteError}");
                    string caption = LanguageHelper.Translate("${P500.CPU.MessageType.Warning}");
                    MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Cancel = true;
                }
            }
        }
        public void AfterDelete(SyritiaObjectType ObjectType, VariableGroup VariableGroup)
        {
        }
        /// <summary>
        /// The lookup uses the old name, because that is the name the module holds until the rename
        /// is accepted.
        /// </summary>
        public void BeforeChange(SyritiaObjectType ObjectType, VariableGroup OldVariableGroup, ref VariableGroup NewVariableGroup, ref bool Cancel)
        {
            string groupName = OldVariableGroup.Name;
            if (groupName != null && groupName.Length > 0)
            {
                log.Debug("调用公共模块获取变量分组");
                JToken groupJToken = null;
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByName", groupName).Success(delegate (object groupObject)
                {
                    log.Debug("公共模块成功获取变量分组");
                    groupJToken = groupObject as JToken;
                }).Error(delegate (Exception ex)
                {
                    log.Error(ex, "公共模块未能成功获取变量分组");
                }).Request();
                if (groupJToken != null)
                {
                    // A missing or empty Category, or a value not in the chain below, leaves the
                    // change allowed with no further check.
                    string type = groupJToken.Value<string>("Category");
                    if (type != null && type.Length > 0)
                    {
                        // Each handler gets the module's record of the group and may cancel the
                        // change or alter NewVariableGroup through the ref parameters.
                        if (type == "SystemVariable")
                            SystemVariableGroupObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                        else if (type == "DefaultMQTT")
                            DefaultMQTTGroupObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                        else if (type == "SytavikMQTT")
                            SytavikMQTTGroupObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                        else if (type == "SytavikMQTTSystem")
                            SytavikMQTTSystemMQTTObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                        else if (type == "PLC")
                            PLCDeviceGroupObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                        else if (type == "MBS")
                            MBSObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                        else if (type == "ChannelGroup")
                            ChannelGroupObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                        else if (type == "ModBusSlave")
                            ModBusSlaveObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                    }
                }
                else
                {
                    // 公共模块
                    string groupNameNew = NewVariableGroup.Name;
                    // This branch covers groups the module does not know. For example, when a
                    // local group "A" is renamed to "B", the lookup of "A" returns null and
                    // {"Name":"B"} is posted to the repeat check.
                    log.Debug("调用全局变量管理模块检查变量分组名称是否重复");
                    bool repeat = false;
                    JToken data = new JObject();
                    data["Name"] = groupNameNew;
                    ServerClient.CreateRequest("/CALVOMEX/Repeat/Group/Check", data).Success(delegate (object repeatObject)
                    {
                        log.Debug("全局变量管理模块成功检查变量分组名称是否重复");
                        // The reply must unbox to bool; repeat stays false when the request fails,
                        // so the rename then goes through.
                        repeat = (bool)repeatObject;
                    }).Error(delegate (Exception ex)
                    {
                        log.Error(ex, "全局变量管理模块未能成功检查变量分组名称是否重复");
                    }).Request();
                    if (repeat)
                    {
                        string message = LanguageHelper.Translate("${P500.CPU.Observer.Group.NameRepeat}");
                        string caption = LanguageHelper.Translate("${P500.CPU.MessageType.Warning}");
                        MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        Cancel = true;
                    }
                }
            }
        }
        /// <summary>
        /// Nothing runs after a change; all checks happen in BeforeChange.
        /// </summary>
        public void AfterChange(SyritiaObjectType ObjectType, VariableGroup OldVariableGroup, ref VariableGroup NewVariableGroup)
        {
        }
    }
}
