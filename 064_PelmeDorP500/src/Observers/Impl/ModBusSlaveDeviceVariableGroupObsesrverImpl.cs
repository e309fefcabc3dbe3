/*
 * Handles the rename of a ModBus-slave variable group that the shared variable module owns. The
 * rename is refused when the new name is already taken in the module. Otherwise the module's
 * record of the old group is copied with the new name and sent to its update endpoint inside a SQL
 * session transaction. If that fails, the transaction is rolled back and the change cancelled.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P500.Observers.Impl
{
    [AppService(Names = new string[] { "ModBusSlaveDeviceVariableGroupObsesrver" }, Types = new Type[] { typeof(IModBusSlaveDeviceVariableGroupObsesrver) })]
    public class ModBusSlaveDeviceVariableGroupObsesrverImpl : IModBusSlaveDeviceVariableGroupObsesrver
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        // This is reached from CPUVariableGroupObserver.BeforeChange for the ModBusSlave category,
        // with the module's record of the old group. Keeping the same name finds that group itself
        // and is refused as a repeat.
        public void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel)
        { 
            string groupName = NewVariableGroup.Name;
            if (groupName != null && groupName.Length > 0)
            {
                log.Debug("调用公共模块获取变量分组");
                JToken newGroupJToken = null;
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByName", groupName).Success(delegate (object groupObject)
                {
                    log.Debug("公共模块成功获取变量分组");
                    newGroupJToken = groupObject as JToken;
                }).Error(delegate (Exception ex)
                {
                    log.Error(ex, "公共模块未能成功获取变量分组");
                }).Request();
                if (newGroupJToken != null)
                {
                    string message = LanguageHelper.Translate("${P500.Observer.Slave.ModBus.VariableGroupNameRepeat}");
                    // The translation keys use the P500 prefix without the CPU segment used by the
                    // CPU observers.
                    string caption = LanguageHelper.Translate("${P500.MessageType.Warning}");
                    MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Cancel = true;
                }
                else
                {
                    // DeepClone leaves the caller's token untouched. For example, old
                    // {"Name":"G1", ...} becomes a new token with Name "G2" and every other field
                    // kept.
                    newGroupJToken = oldGroupJToken.DeepClone();
                    newGroupJToken["Name"] = groupName;

                    // The transaction opens before the update request and commits only after
                    // Request() returns.
                    SqlSession.BeginTransaction();
                    try
                    {
                        // 修改分组地址
                        log.Debug("调用公共模块修改变量分组");
                        ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateGroup", newGroupJToken).Success(delegate (object _)
                        {
                            log.Debug("公共模块成功修改变量分组");
                        }).Error(delegate (Exception ex)
                        {
                            // Throwing from the Error callback is what turns a failed update into
                            // the catch path below, if the exception reaches it.
                            throw new Exception("公共模块未能成功修改变量分组", ex);
                        }).Request();

                        SqlSession.Commit();
                    }
                    catch (Exception e)
                    {
                        // The rollback is followed by Cancel, so the local rename is refused
                        // whenever the module update did not complete.
                        SqlSession.Rollback();
                        log.Error(e);
                        Cancel = true;
                    }
                }
            }
        }
    }
}
