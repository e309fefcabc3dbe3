/*
 * Guards inserts, deletes, edits and moves of variables by asking the global variable management
 * module whether it already holds the variable. A new name the module already knows blocks the
 * insert. A variable the module holds, found by Id, cannot be deleted or moved. Its edits are
 * handed to the observer matching its category, along with its old IEC address. An unmanaged
 * variable may still not be moved into a group the module holds. Every block shows an error box
 * and sets Cancel, and the remaining handlers do nothing.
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
    /// CPU变量观察者
    /// </summary>
    [AppService(Name = "CPUVariableObserver")]
    public class CPUVariableObserver : ISyritiaVariableObserver2
    {
        /// <summary>
        /// Each check reads its answer from a local assigned in the Success callback, tested right
        /// after Request() returns. On a failed request that local keeps its initial value, so
        /// nothing is cancelled.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        /// <summary>
        /// These four observers receive BeforeChange for a managed variable whose Category is
        /// SystemVariable, Channel, MBS or ProfiNetVariable respectively. These strings differ from
        /// the ones the group observer matches, such as Channel rather than ChannelGroup.
        /// </summary>
        [AppResource("SystemVariableObserver")]
        public PelmeDor.Common.Observers.ISystemVariableObserver SystemVariableObserver;
        [AppResource("ChannelObserver")]
        public IChannelObserver ChannelObserver;
        [AppResource("MBSVariableObserver")]
        public PelmeDor.Common.Observers.IMBSVariableObserver MBSVariableObserver;
        [AppResource("ProfiNetVariableObserver")]
        public PelmeDor.Common.Observers.IProfiNetVariableObserver ProfiNetVariableObserver;

        /// <summary>
        /// 添加变量前引发
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="Variable"></param>
        /// <param name="Cancel"></param>
        public void BeforeInsert(SyritiaObjectType ObjectType, ref Variable Variable, ref bool Cancel)
        {
            string name = Variable.Name;
            // A null or empty name skips the lookup, so the insert is allowed.
            if (name != null && name.Length > 0)
            {
                log.Debug($"调用全局变量管理模块获取变量");
                JToken variableJToken = null;
                ServerClient.CreateRequest("/CALVOMEX/GetVariableByName", name)
                    .Success((object variableObject) =>
                    {
                        log.Debug($"全局变量管理模块成功获取变量");
                        variableJToken = variableObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, $"全局变量管理模块未能成功获取变量");
                    })
                    .Request();
                // Any variable the module returns for this name blocks the insert.
                if (variableJToken != null)
                {
                    string message = LanguageHelper.Translate("${P600.Observer.CPU.Variable.NameRepeat}");
                    string caption = LanguageHelper.Translate("${P600.MessageType.Error}");
                    MessageBox.Show(GUIStack.Peek(), message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Cancel = true;
                }
            }
        }

        /// <summary>
        /// 添加变量后引发
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="Variable"></param>
        public void AfterInsert(SyritiaObjectType ObjectType, ref Variable Variable)
        {
        }

        /// <summary>
        /// 删除变量前引发
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="Variable"></param>
        /// <param name="Cancel"></param>
        public void BeforeDelete(SyritiaObjectType ObjectType, Variable Variable, ref bool Cancel)
        {
            // Delete, edit and move look the variable up by its Id, not its name, so they have no
            // empty-name guard and always query the module.
            int id = Variable.Id;
            log.Debug($"调用全局变量管理模块获取变量");
            JToken variableJToken = null;
            ServerClient.CreateRequest("/CALVOMEX/GetVariableById", id)
                .Success((object variableObject) =>
                {
                    log.Debug($"全局变量管理模块成功获取变量");
                    variableJToken = variableObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, $"全局变量管理模块未能成功获取变量");
                })
                .Request();
            // A variable the module holds cannot be deleted here. When the lookup returns nothing
            // or fails, the delete proceeds.
            if (variableJToken != null)
            {
                string message = LanguageHelper.Translate("${P600.Observer.CPU.Variable.DeleteError}");
                string caption = LanguageHelper.Translate("${P600.MessageType.Error}");
                MessageBox.Show(GUIStack.Peek(), message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Cancel = true;
            }
        }

        /// <summary>
        /// 删除变量后引发
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="Variable"></param>
        public void AfterDelete(SyritiaObjectType ObjectType, Variable Variable)
        {
        }

        /// <summary>
        /// 修改变量前引发
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="OldVariable"></param>
        /// <param name="NewVariable"></param>
        /// <param name="Cancel"></param>
        public void BeforeChange(SyritiaObjectType ObjectType, Variable OldVariable, ref Variable NewVariable, ref bool Cancel)
        {
            int id = OldVariable.Id;
            log.Debug($"调用全局变量管理模块获取变量");
            JToken variableJToken = null;
            ServerClient.CreateRequest("/CALVOMEX/GetVariableById", id)
                .Success((object variableObject) =>
                {
                    log.Debug($"全局变量管理模块成功获取变量");
                    variableJToken = variableObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, $"全局变量管理模块未能成功获取变量");
                })
                .Request();
            if (variableJToken != null)
            {
                string category = variableJToken.Value<string>("Category");
                // The old IEC address is written into the returned JSON under Address, replacing
                // any value there. The delegate thus sees the address from before the edit next to
                // NewVariable, which may carry a new one.
                variableJToken["Address"] = OldVariable.IecAddress;
                // A null or unlisted category matches no branch, so the edit is allowed unchanged.
                if (category == "SystemVariable")
                {
                    SystemVariableObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                }
                else if (category == "Channel")
                {
                    ChannelObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                }
                else if (category == "MBS")
                {
                    MBSVariableObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                }
                else if (category == "ProfiNetVariable")
                {
                    ProfiNetVariableObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                }
            }
        }

        /// <summary>
        /// 修改变量后引发
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="OldVariable"></param>
        /// <param name="NewVariable"></param>
        public void AfterChange(SyritiaObjectType ObjectType, Variable OldVariable, ref Variable NewVariable)
        {
        }

        /// <summary>
        /// 变量错误状态修改后引发
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="Variable"></param>
        public void OnErrorCodeChanged(SyritiaObjectType ObjectType, ref Variable Variable)
        {
        }

        /// <summary>
        /// 移动变量前引发
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="OldVariable"></param>
        /// <param name="NewVariableGroup"></param>
        /// <param name="Cancel"></param>
        public void BeforeMove(SyritiaObjectType ObjectType, Variable OldVariable, VariableGroup NewVariableGroup, ref bool Cancel)
        {
            // A move is checked in two steps. First, a variable the module holds may not leave its
            // group. Otherwise the target group is checked.
            int id = OldVariable.Id;
            log.Debug($"调用全局变量管理模块获取变量");
            JToken variableJToken = null;
            ServerClient.CreateRequest("/CALVOMEX/GetVariableById", id)
                .Success((object variableObject) =>
                {
                    log.Debug($"全局变量管理模块成功获取变量");
                    variableJToken = variableObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, $"全局变量管理模块未能成功获取变量");
                })
                .Request();
            // A managed variable is blocked from moving without the target group being looked up
            // at all.
            if (variableJToken != null)
            {
                string message = LanguageHelper.Translate("${P600.Observer.CPU.Variable.MoveError}");
                string caption = LanguageHelper.Translate("${P600.MessageType.Error}");
                MessageBox.Show(GUIStack.Peek(), message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Cancel = true;
            }
            else
            {
                // The target is looked up by its name. An unmanaged variable may move anywhere
                // except into a group the module holds.
                string newGroupName = NewVariableGroup.Name;
                log.Debug($"调用全局变量管理模块获取变量分组");
                JToken groupJToken = null;
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByName", newGroupName)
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
                if (groupJToken != null)
                {
                    string message = LanguageHelper.Translate("${P600.Observer.CPU.Variable.MoveIntoError}");
                    string caption = LanguageHelper.Translate("${P600.MessageType.Error}");
                    // Unlike the other error boxes in these observers, this one is shown without
                    // an owner window.
                    MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Cancel = true;
                }
            }
        }

        /// <summary>
        /// 移动变量后引发
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="NewVariable"></param>
        /// <param name="OldVariableGroup"></param>
        public void AfterMove(SyritiaObjectType ObjectType, Variable NewVariable, VariableGroup OldVariableGroup)
        {
        }
    }
}
