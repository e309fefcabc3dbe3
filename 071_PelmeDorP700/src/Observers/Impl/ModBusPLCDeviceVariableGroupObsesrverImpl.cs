/*
 * Handles a rename of a ModBus PLC variable group for the CPU group observer. It refuses the new
 * name if the global variable module already returns a group under it. Otherwise it sends an
 * updated copy of the stored group record inside a SQL transaction. The transaction is committed
 * when the request finishes without an exception and rolled back otherwise, which also cancels the
 * rename.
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
    [AppServiceAttribute(Names = new string[] { "ModBusPLCDeviceVariableGroupObsesrver" }, Types = new Type[] { typeof(IModBusPLCDeviceVariableGroupObsesrver) })]
    public class ModBusPLCDeviceVariableGroupObsesrverImpl : IModBusPLCDeviceVariableGroupObsesrver
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        // oldGroupJToken is the record that the caller fetched under the old name. It is cloned,
        // never changed.
        public void BeforeChange(JToken oldGroupJToken, ref SYRITIALib.VariableGroup NewVariableGroup, ref bool Cancel)
        {
            string name = NewVariableGroup.Name;
            // A null or empty new name does nothing, and Cancel is left unchanged.
            if (name != null && name.Length > 0)
            {
                log.Debug("调用公共模块获取变量分组");
                Newtonsoft.Json.Linq.JToken newGroupJToken = null;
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

                // Any group returned under the new name counts as a clash.
                if (newGroupJToken != null)
                {
                    string VariableGroupNameRepeat = LanguageHelper.Translate("${P700.Observer.PLC.ModBus.VariableGroupNameRepeat}");
                    string WarningMessageText = LanguageHelper.Translate("${P700.MessageType.Warninge}");
                    MessageBox.Show(VariableGroupNameRepeat, WarningMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Cancel = true;
                }
                else
                {
                    // The deep clone keeps the caller's token intact. Example: old {"Name":"A",
                    // ...} with new name "B" gives a clone with Name "B" and every other field the
                    // same.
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
                                // An exception thrown here and propagated out of Request() lands
                                // in the catch below.
                                throw new Exception("公共模块未能成功修改变量分组", ex);
                            }
                        ).Request();

                        // Commit is reached only if the update request returned without throwing.
                        SqlSession.Commit();
                    }
                    catch (Exception e)
                    {
                        // The failure is logged and the rename in the editor is cancelled,
                        // since the stored group was not updated.
                        SqlSession.Rollback();

                        log.Error(e);
                        Cancel = true;
                    }
                }
            }
        }
    }
}
