/*
 * Handles a rename of a ModBus slave variable group for the CPU group observer. The new name is
 * first looked up in the global variable module. If a group exists under that name, the rename is
 * refused. If not, a deep copy of the stored record with the new Name is sent to the module's
 * update endpoint between BeginTransaction and Commit. Any exception rolls the transaction back
 * and sets Cancel.
 */
using System;
using System.Windows.Forms;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;

using NLog;

using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Observers.Impl
{
    [AppServiceAttribute(Names = new string[] { "ModBusSlaveDeviceVariableGroupObsesrver" }, Types = new Type[] { typeof(IModBusSlaveDeviceVariableGroupObsesrver) })]
    public class ModBusSlaveDeviceVariableGroupObsesrverImpl : IModBusSlaveDeviceVariableGroupObsesrver
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        // oldGroupJToken is the group record that the caller found under the old name. This method
        // only reads it.
        public void BeforeChange(JToken oldGroupJToken, ref SYRITIALib.VariableGroup NewVariableGroup, ref bool Cancel)
        {
            string name = NewVariableGroup.Name;
            // An empty or null new name skips every step, and the change is not cancelled.
            if (name != null && name.Length > 0)
            {
                log.Debug("调用公共模块获取变量分组");
                Newtonsoft.Json.Linq.JToken newGroupJToken = null;
                // The token stays null if the lookup fails or the result is not a JToken, and that
                // counts as the name being free.
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByName", name).Success(
                    (groupObject) =>
                    {
                        log.Debug("公共模块成功获取变量分组");
                        newGroupJToken = groupObject as Newtonsoft.Json.Linq.JToken;
                    }
                ).Error(
                    (ex) =>
                    {
                        log.Error(ex, "公共模块未能成功获取变量分组");
                    }
                ).Request();

                // A group found under the new name means the name is taken, so the change is
                // refused.
                if (newGroupJToken != null)
                {
                    string VariableGroupNameRepeat = LanguageHelper.Translate("${P700.Observer.Slave.ModBus.VariableGroupNameRepeat}");
                    string WarningMessageText = LanguageHelper.Translate("${P700.MessageType.Warning}");
                    MessageBox.Show(VariableGroupNameRepeat, WarningMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Cancel = true;
                }
                else
                {
                    // The record is cloned so that the caller's token is not changed. Only Name
                    // differs in the copy.
                    newGroupJToken = oldGroupJToken.DeepClone();
                    newGroupJToken["Name"] = name;

                    SqlSession.BeginTransaction();
                    try
                    {
                        log.Debug("调用公共模块修改变量分组");
                        ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateGroup", newGroupJToken).Success(
                            (_) =>
                            {
                                log.Debug("公共模块成功修改变量分组");
                            }
                        ).Error(
                            (ex) =>
                            {
                                // The Error callback throws rather than logs, so a failed update
                                // cannot reach Commit.
                                throw new Exception("公共模块未能成功修改变量分组", ex);
                            }
                        ).Request();

                        // Commit is reached only after the update request returned normally.
                        SqlSession.Commit();
                    }
                    catch (Exception e)
                    {
                        // Errors are logged after rollback and Cancel is set, so the
                        // editor keeps the old name.
                        SqlSession.Rollback();

                        log.Error(e);
                        Cancel = true;
                    }
                }
            }
        }
    }
}
