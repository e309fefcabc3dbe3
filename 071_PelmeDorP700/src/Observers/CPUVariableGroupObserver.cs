/*
 * Guards edits of variable groups in the SYRITIA editor against the global variable module, which
 * is reached over the event bus. Each Before hook looks a group up by name through a request built
 * with Success and Error callbacks and then reads the captured result after Request(). Insert and
 * delete are refused when the module already knows the name. Change either passes the found record
 * to the observer for its Category, or asks the module whether the new name is taken. Every
 * refusal shows a translated error box and sets Cancel. The After hooks do nothing.
 */
using System.Windows.Forms;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using NLog;

namespace PelmeDor.P700.Observers
{
    [AppServiceAttribute(Names = new string[] { "CPUVariableGroupObserver" })]
    public class CPUVariableGroupObserver : SYRITIALib.ISyritiaVariableGroupObserver
    {
        // One static NLog logger is shared by every instance of the class.
        private static Logger log = LogManager.GetCurrentClassLogger();

        // ServerClient carries every lookup and name check made by the hooks below.
        [AppResource]
        public IEventServerClient ServerClient;

        // The observers injected from here on are used only by BeforeChange, which picks one per
        // Category string.
        [AppResource("ModBusSlaveDeviceVariableGroupObsesrver")]
        public IModBusSlaveDeviceVariableGroupObsesrver ModBusSlaveObserver;

        [AppResource("ModBusPLCDeviceVariableGroupObsesrver")]
        public IModBusPLCDeviceVariableGroupObsesrver ModBusPLCObserver;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("SystemVariableGroupObserver")]
        public PelmeDor.Common.Observers.ISystemVariableGroupObserver SystemVariableGroupObserver;

        [AppResource("ChannelGroupVariableGroupObserver")]
        public IChannelGroupVariableGroupObserver ChannelGroupObserver;

        [AppResource("MBSObsersver")]
        public PelmeDor.Common.Observers.IMBSObsersver MBSObserver;

        [AppResource("ProfiNetVariableGroupHubObserver")]
        public PelmeDor.Common.Observers.IProfiNetVariableGroupHubObserver ProfiNetVariableGroupHubObserver;

        [AppResource("DPChannelGroupVariableGroupObserver")]
        public PelmeDor.Common.Observers.IDPChannelGroupVariableGroupObserver DPChannelGroupObserver;

        // A null or empty name skips the lookup, so such an insert is never cancelled here.
        public void BeforeInsert(SYRITIALib.SyritiaObjectType ObjectType, ref SYRITIALib.VariableGroup VariableGroup, ref bool Cancel)
        {
            string name = VariableGroup.Name;
            if (name != null && name.Length > 0)
            {
                log.Debug("调用公共模块获取变量分组");
                // The token stays null if the Error callback runs or the result is not a JToken,
                // and in that case the insert is allowed.
                Newtonsoft.Json.Linq.JToken groupJToken = null;
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByName", name).Success(
                    (groupObject) =>
                    {
                        log.Debug("公共模块成功获取变量分组");
                        groupJToken = groupObject as Newtonsoft.Json.Linq.JToken;
                    }
                ).Error(
                    (ex) =>
                    {
                        log.Error(ex, "公共模块未能成功获取变量分组");
                    }
                ).Request();

                if (groupJToken != null)
                {
                    string VariableGroupNameRepeat = LanguageHelper.Translate("${P700.Observer.CPU.VariableGroupNameRepeat}");
                    string WarningMessageText = LanguageHelper.Translate("${P700.MessageType.Warning}");
                    // The caption is the translated warning title, while the icon is the error
                    // icon.
                    MessageBox.Show(VariableGroupNameRepeat, WarningMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Cancel = true;
                }
            }
        }

        public void AfterInsert(SYRITIALib.SyritiaObjectType ObjectType, ref SYRITIALib.VariableGroup VariableGroup)
        {
        }

        // Deletion is refused for any group that the global module returns for this name.
        public void BeforeDelete(SYRITIALib.SyritiaObjectType ObjectType, SYRITIALib.VariableGroup VariableGroup, ref bool Cancel)
        {
            string name = VariableGroup.Name;
            if (name != null && name.Length > 0)
            {
                log.Debug("调用公共模块获取变量分组");
                Newtonsoft.Json.Linq.JToken groupJToken = null;
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByName", name).Success(
                    (groupObject) =>
                    {
                        log.Debug("公共模块成功获取变量分组");
                        groupJToken = groupObject as Newtonsoft.Json.Linq.JToken;
                    }
                ).Error(
                    (ex) =>
                    {
                        log.Error(ex, "公共模块未能成功获取变量分组");
                    }
                ).Request();

                if (groupJToken != null)
                {
                    string VariableGroupDeleteErrorStr = LanguageHelper.Translate("${P700.Observer.CPU.VariableGroupDeleteError}");
                    string WarningMessageText = LanguageHelper.Translate("${P700.MessageType.Warning}");
                    MessageBox.Show(VariableGroupDeleteErrorStr, WarningMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Cancel = true;
                }
            }
        }

        public void AfterDelete(SYRITIALib.SyritiaObjectType ObjectType, SYRITIALib.VariableGroup VariableGroup)
        {
        }

        // The lookup uses the old name, because the group is still stored under that name before
        // the change.
        public void BeforeChange(SYRITIALib.SyritiaObjectType ObjectType, SYRITIALib.VariableGroup OldVariableGroup, ref SYRITIALib.VariableGroup NewVariableGroup, ref bool Cancel)
        {
            string Name = OldVariableGroup.Name;
            if (Name != null && Name.Length > 0)
            {
                log.Debug("调用公共模块获取变量分组");
                Newtonsoft.Json.Linq.JToken groupJToken = null;
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByName", Name).Success(
                    (groupObject) =>
                    {
                        log.Debug("公共模块成功获取变量分组");
                        groupJToken = groupObject as Newtonsoft.Json.Linq.JToken;
                    }
                ).Error(
                    (ex) =>
                    {
                        log.Error(ex, "公共模块未能成功获取变量分组");
                    }
                ).Request();

                if (groupJToken != null)
                {
                    // A missing or empty Category matches no branch, so the change goes through
                    // without any further check.
                    string Category = groupJToken.Value<string>("Category");
                    if (Category != null && Category.Length > 0)
                    {
                        // Example: with Category "ModBusPLC", the ModBus PLC observer gets the
                        // stored record and the new group, and it decides whether to set Cancel.
                        if (Category == "SystemVariable")
                        {
                            SystemVariableGroupObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                        }
                        else if (Category == "IOModule")
                        {
                            ChannelGroupObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                        }
                        else if (Category == "ModBusSlave")
                        {
                            ModBusSlaveObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                        }
                        else if (Category == "ModBusPLC")
                        {
                            ModBusPLCObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                        }
                        else if (Category == "MBS")
                        {
                            MBSObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                        }
                        else if (Category == "ProfiNetVariableGroupHub")
                        {
                            ProfiNetVariableGroupHubObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                        }
                        else if (Category == "DP")
                        {
                            DPChannelGroupObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                        }
                        else
                        {
                            // nop
                        }
                    }
                }
                else
                {
                    // This branch is reached only when the old group is unknown to the module, so
                    // only the new name is checked, sent as the JSON object {"Name": newName}.
                    var newName = NewVariableGroup.Name;
                    log.Debug("调用全局变量管理模块检查变量分组名称是否重复");
                    bool repeat = false;
                    var repeatValue = new Newtonsoft.Json.Linq.JObject();
                    repeatValue["Name"] = newName;
                    ServerClient.CreateRequest("/CALVOMEX/Group/CheckRepeat", repeatValue).Success(
                        (repeatObject) =>
                        {
                            log.Debug("全局变量管理模块成功检查变量分组名称是否重复");
                            // If the request fails, repeat keeps its initial false and the rename
                            // is allowed.
                            repeat = (bool)repeatObject;
                        }
                    ).Error(
                        (ex) =>
                        {
                            log.Error(ex, "全局变量管理模块未能成功检查变量分组名称是否重复");
                        }
                    ).Request();

                    if (repeat)
                    {
                        string VariableGroupNameRepeat = LanguageHelper.Translate("${P700.Observer.CPU.VariableGroupNameRepeat}");
                        string WarningMessageText = LanguageHelper.Translate("${P700.MessageType.Warning}");
                        MessageBox.Show(VariableGroupNameRepeat, WarningMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Cancel = true;
                    }
                }
            }
        }

        // AfterChange is empty, because any rename of a stored group is carried out in
        // BeforeChange by the category observers.
        public void AfterChange(SYRITIALib.SyritiaObjectType ObjectType, SYRITIALib.VariableGroup OldVariableGroup, ref SYRITIALib.VariableGroup NewVariableGroup)
        {
        }
    }
}
