/*
 * Guards inserts, deletes and renames of variable groups by asking the global variable management
 * module about the group's name through the event server client. A group the module already knows
 * under the requested name cannot be inserted, and a known group cannot be deleted; both cases
 * show an error box and set Cancel. On a rename, a known group is handed to the observer matching
 * its category. An unknown group is only checked for a clash of its new name. A null or empty
 * group name skips every check, and the After handlers do nothing.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using System.Windows.Forms;
using NLog;
using TorvoLin;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Observers
{
    /// <summary>
    /// CPU变量分组观察者
    /// </summary>
    [AppService(Name = "CPUVariableGroupObserver")]
    public class CPUVariableGroupObserver : ISyritiaVariableGroupObserver
    {
        /// <summary>
        /// Each check sends a request through this client and reads the answer from a local that
        /// the Success callback assigns. That local is tested right after Request() returns, so the
        /// check relies on the callback having run by then.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        /// <summary>
        /// These four observers receive BeforeChange for a managed group whose Category is
        /// SystemVariable, ChannelGroup, MBS or ProfiNetVariableGroupHub respectively.
        /// </summary>
        [AppResource("SystemVariableGroupObserver")]
        public PelmeDor.Common.Observers.ISystemVariableGroupObserver SystemVariableGroupObserver;
        [AppResource("ChannelGroupObserver")]
        public IChannelGroupObserver ChannelGroupObserver;
        [AppResource("MBSObsersver")]
        public PelmeDor.Common.Observers.IMBSObsersver MBSObserver;
        [AppResource("ProfiNetVariableGroupHubObserver")]
        public PelmeDor.Common.Observers.IProfiNetVariableGroupHubObserver ProfiNetVariableGroupHubObserver;

        /// <summary>
        /// 添加变量分组前引发
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="VariableGroup"></param>
        /// <param name="Cancel"></param>
        public void BeforeInsert(SyritiaObjectType ObjectType, ref VariableGroup VariableGroup, ref bool Cancel)
        {
            string name = VariableGroup.Name;
            // With a null or empty name no lookup is made, so the insert is never cancelled here.
            if (name != null && name.Length > 0)
            {
                log.Debug($"调用全局变量管理模块获取变量分组");
                // This stays null when the lookup fails, since the Error handler only logs. A
                // failed request therefore lets the insert go ahead.
                JToken groupJToken = null;
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByName", name)
                    .Success((object groupObject) =>
                    {
                        log.Debug($"全局变量管理模块成功获取变量分组");
                        groupJToken = groupObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, $"全局变量管理模块未能成功获取变量分组");
                    })
                    .Request();
                // Any group the module returns for this name blocks the insert. The error box is
                // owned by the window returned by GUIStack.Peek().
                if (groupJToken != null)
                {
                    string message = LanguageHelper.Translate("${P600.Observer.CPU.Variable.Group.NameRepeat}");
                    string caption = LanguageHelper.Translate("${P600.MessageType.Error}");
                    MessageBox.Show(GUIStack.Peek(), message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Cancel = true;
                }
            }
        }

        /// <summary>
        /// 添加变量分组后引发
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="VariableGroup"></param>
        public void AfterInsert(SyritiaObjectType ObjectType, ref VariableGroup VariableGroup)
        {
        }

        /// <summary>
        /// 删除变量分组前引发
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="VariableGroup"></param>
        /// <param name="Cancel"></param>
        public void BeforeDelete(SyritiaObjectType ObjectType, VariableGroup VariableGroup, ref bool Cancel)
        {
            string name = VariableGroup.Name;
            if (name != null && name.Length > 0)
            {
                log.Debug($"调用全局变量管理模块获取变量分组");
                JToken groupJToken = null;
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByName", name)
                    .Success((object groupObject) =>
                    {
                        log.Debug($"全局变量管理模块成功获取变量分组");
                        groupJToken = groupObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, $"全局变量管理模块未能成功获取变量分组");
                    })
                    .Request();
                // A group found in the global module cannot be deleted from here, so the delete is
                // cancelled after the error box. A failed lookup leaves the delete allowed.
                if (groupJToken != null)
                {
                    string message = LanguageHelper.Translate("${P600.Observer.CPU.Variable.Group.DeleteError}");
                    string caption = LanguageHelper.Translate("${P600.MessageType.Error}");
                    MessageBox.Show(GUIStack.Peek(), message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Cancel = true;
                }
            }
        }

        /// <summary>
        /// 删除变量分组后引发
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="VariableGroup"></param>
        public void AfterDelete(SyritiaObjectType ObjectType, VariableGroup VariableGroup)
        {
        }

        /// <summary>
        /// 修改变量分组前引发
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="OldVariableGroup"></param>
        /// <param name="NewVariableGroup"></param>
        /// <param name="Cancel"></param>
        public void BeforeChange(SyritiaObjectType ObjectType, VariableGroup OldVariableGroup, ref VariableGroup NewVariableGroup, ref bool Cancel)
        {
            // The lookup uses the old name, since that is the name the module may hold for this
            // group before the change.
            string name = OldVariableGroup.Name;
            if (name != null && name.Length > 0)
            {
                log.Debug($"调用全局变量管理模块获取变量分组");
                JToken groupJToken = null;
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByName", name)
                    .Success((object groupObject) =>
                    {
                        log.Debug($"全局变量管理模块成功获取变量分组");
                        groupJToken = groupObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, $"全局变量管理模块未能成功获取变量分组");
                    })
                    .Request();
                // A managed group is passed, with the JSON the module returned, to the observer
                // for its category. That observer may edit NewVariableGroup or set Cancel. An
                // empty or unlisted category leaves the change allowed as is.
                if (groupJToken != null)
                {
                    string category = groupJToken.Value<string>("Category");
                    if (category != null && category.Length > 0)
                    {
                        if (category == "SystemVariable")
                        {
                            SystemVariableGroupObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                        }
                        else if (category == "ChannelGroup")
                        {
                            ChannelGroupObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                        }
                        else if (category == "MBS")
                        {
                            MBSObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                        }
                        else if (category == "ProfiNetVariableGroupHub")
                        {
                            ProfiNetVariableGroupHubObserver.BeforeChange(groupJToken, ref NewVariableGroup, ref Cancel);
                        }
                    }
                }
                else
                {
                    // An unmanaged group is only checked for whether its new name clashes with a
                    // group name the module already holds.
                    string newName = NewVariableGroup.Name;
                    log.Debug($"调用全局变量管理模块检查变量分组名称是否重复");
                    bool repeat = false;
                    // Example: renaming to Group1 sends the object {"Name":"Group1"} to the repeat
                    // check.
                    JToken args = new JObject();
                    args["Name"] = newName;
                    ServerClient.CreateRequest("/CALVOMEX/Repeat/Group/Check", args)
                        .Success((object repeatObject) =>
                        {
                            log.Debug($"全局变量管理模块成功检查变量分组名称是否重复");
                            // The answer is cast straight to bool. If the request fails, repeat
                            // stays false and the rename goes ahead.
                            repeat = (bool)repeatObject;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, $"全局变量管理模块未能成功检查变量分组名称是否重复");
                        })
                        .Request();
                    if (repeat)
                    {
                        string message = LanguageHelper.Translate("${P600.Observer.CPU.Variable.Group.NameRepeat}");
                        // Unlike the other checks in this class, this clash uses the warning
                        // caption, but it still cancels the rename.
                        string caption = LanguageHelper.Translate("${P600.MessageType.Warning}");
                        MessageBox.Show(GUIStack.Peek(), message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// 修改变量分组后引发
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="OldVariableGroup"></param>
        /// <param name="NewVariableGroup"></param>
        public void AfterChange(SyritiaObjectType ObjectType, VariableGroup OldVariableGroup, ref VariableGroup NewVariableGroup)
        {
        }
    }
}
