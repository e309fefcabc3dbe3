/*
 * Guards renames of a variable group. Before a change is applied, BeforeChange asks the event
 * server whether a group with the new name already exists. If one does and the name differs from
 * the group's current one, it warns the user and sets Cancel. Otherwise it sends a copy of the old
 * group carrying the new name to the server's update route inside a database transaction,
 * committing on success and rolling back and cancelling on any exception. Each server call stores
 * its result in a local from its callback, and the code reads that local once Request returns.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using NLog;
using System;
using SYRITIALib;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P700.Observers.Impl
{
    /// <summary>
    /// 模块类的变量分组观察者
    /// </summary>
    [AppService(
        Names = new string[] { "ChannelGroupVariableGroupObserver" },
        Types = new Type[] { typeof(IChannelGroupVariableGroupObserver) }
    )]
    public class ChannelGroupVariableGroupObserverImpl
        : IChannelGroupVariableGroupObserver
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Event server client used for both the name lookup and the group update.
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        // Turns the ${...} keys into the warning text and the caption shown to the user.
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// 禁止逻辑模块的变量分组名称相同
        /// 修改变化前事件
        /// </summary>
        /// <param name="oldGroupJToken"></param>
        /// <param name="NewVariableGroup"></param>
        /// <param name="Cancel"></param>
        public void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref Boolean Cancel)
        {
            // 变量分组的名称
            String newGroupName = NewVariableGroup.Name;
            // A null or empty name skips both the duplicate check and the update, and leaves
            // Cancel untouched.
            if (newGroupName != null && newGroupName.Length > 0)
            {
                log.Debug("调用公共模块获取变量分组");
                // Stays null when the lookup finds nothing or fails. A failed lookup is only
                // logged, so it is handled the same way as a free name.
                JToken newGroupJToken = null;
                ServerClient
                    .CreateRequest("/CALVOMEX/GetGroupByName", newGroupName)
                    .Success(groupObject =>
                    {
                        log.Debug("公共模块成功获取变量分组");
                        newGroupJToken = groupObject as JToken;
                    })
                    .Error(ex => log.Error(ex, "公共模块未能成功获取变量分组"))
                    .Request();
                // A group found under the name counts as a duplicate, unless the name is the
                // group's own (an edit that keeps the name).
                if (newGroupJToken != null && newGroupName != (string)oldGroupJToken["Name"])
                {
                    // 名称重复，提示并取消修改
                    String text = LanguageHelper.Translate("${P700.Observer.ChannelGroup.VariableGroupNameRepeat}");
                    String caption = LanguageHelper.Translate("${P700.MessageType.Warning}");
                    MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    // Setting Cancel through the ref parameter tells the caller to drop the
                    // change.
                    Cancel = true;
                }
                else
                {
                    // 没有发现相同的名称，允许修改，同步修改公共模块变量分组的名称
                    newGroupJToken = oldGroupJToken.DeepClone();
                    // Only the name is replaced, and every other field of the old group is sent
                    // back as it was. A change that keeps the same name also takes this branch and
                    // still issues the update.
                    newGroupJToken["Name"] = newGroupName;

                    // The request error is thrown inside the try so the catch rolls back the
                    // transaction and cancels the change.
                    SqlSession.BeginTransaction();
                    try
                    {
                        log.Debug("调用公共模块修改变量分组");
                        ServerClient
                            .CreateRequest("/CALVOMEX/Observer/UpdateGroup", newGroupJToken)
                            .Success(_ => log.Debug("公共模块成功修改变量分组"))
                            .Error(ex => throw new Exception("公共模块未能成功修改变量分组", ex))
                            .Request();
                        // Reached only when Request returns without the error callback throwing.
                        SqlSession.Commit();
                    }
                    catch (Exception ex)
                    {
                        SqlSession.Rollback();
                        log.Error(ex);
                        // Cancelling here keeps the pending change from being applied after the
                        // server-side update failed.
                        Cancel = true;
                    }
                }
            }
        }
    }
}
