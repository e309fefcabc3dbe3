/*
 * Guards edits of single variables in the SYRITIA editor against the global variable module, which
 * is reached over the event bus. Insert looks the variable up by name. Delete, change and move
 * look it up by Id. A variable the module returns for those hooks cannot be deleted or moved. On a
 * change, the stored record, with its Address replaced by the old IEC address, goes to the
 * observer for its Category. A move of a variable the module does not know is still refused when
 * the target group is known to the module. Refusals show a translated error box and set Cancel.
 */
using System.Windows.Forms;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using NLog;

namespace PelmeDor.P700.Observers
{
    [AppServiceAttribute(Names = new string[] { "CPUVariableObserver" })]
    public class CPUVariableObserver : SYRITIALib.ISyritiaVariableObserver2
    {
        // One static NLog logger is shared by every instance of the class.
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        // The observers from here on are the BeforeChange targets, one for each Category string.
        [AppResource("SystemVariableObserver")]
        public PelmeDor.Common.Observers.ISystemVariableObserver SystemVariableObserver;

        [AppResource("ChannelVariableObserver")]
        public IChannelVariableObserver ChannelObserver;

        [AppResource("ChannelStatusVariableObserver")]
        public IChannelStatusVariableObserver ChannelStatusObserver;

        [AppResource("ModBusVariableObserver")]
        public PelmeDor.Common.Observers.IModBusVariableObserver ModBusVariableObserver;

        [AppResource("MBSVariableObserver")]
        public PelmeDor.Common.Observers.IMBSVariableObserver MBSVariableObserver;

        [AppResource("ProfiNetVariableObserver")]
        public PelmeDor.Common.Observers.IProfiNetVariableObserver ProfiNetVariableObserver;

        [AppResource("DPChannelVariableObserver")]
        public PelmeDor.Common.Observers.IDPChannelVariableObserver DPChannelObserver;

        // A null or empty name skips the check. Otherwise any variable the module returns under
        // this name cancels the insert.
        public void BeforeInsert(SYRITIALib.SyritiaObjectType ObjectType, ref SYRITIALib.Variable Variable, ref bool Cancel)
        {
            string name = Variable.Name;
            if (name != null && name.Length > 0)
            {
                log.Debug("调用公共模块获取变量");
                // The token stays null if the Error callback runs or the result is not a JToken,
                // and then the insert is allowed.
                Newtonsoft.Json.Linq.JToken variableJToken = null;
                ServerClient.CreateRequest("/CALVOMEX/GetVariableByName", name).Success(
                    (variableObject) =>
                    {
                        log.Debug("公共模块成功获取变量");
                        variableJToken = variableObject as Newtonsoft.Json.Linq.JToken;
                    }
                ).Error(
                    (ex) =>
                    {
                        log.Error(ex, "公共模块未能成功获取变量");
                    }
                ).Request();

                if (variableJToken != null)
                {
                    string VariableNamerepeat = LanguageHelper.Translate("${P700.Observer.CPU.VariableNameRepeat}");
                    string WarningMessageText = LanguageHelper.Translate("${P700.MessageType.Warning}");
                    MessageBox.Show(VariableNamerepeat, WarningMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Cancel = true;
                }
            }
        }

        public void AfterInsert(SYRITIALib.SyritiaObjectType ObjectType, ref SYRITIALib.Variable Variable)
        {
        }

        // There is no name guard here, because the lookup goes by Id. Any variable the module
        // holds under that Id cannot be deleted.
        public void BeforeDelete(SYRITIALib.SyritiaObjectType ObjectType, SYRITIALib.Variable Variable, ref bool Cancel)
        {
            int id = Variable.Id;

            log.Debug("调用公共模块获取变量");
            Newtonsoft.Json.Linq.JToken variableJToken = null;
            ServerClient.CreateRequest("/CALVOMEX/GetVariableById", id).Success(
                (variableObject) =>
                {
                    log.Debug("公共模块成功获取变量");
                    variableJToken = variableObject as Newtonsoft.Json.Linq.JToken;
                }
            ).Error(
                (ex) =>
                {
                    log.Error(ex, "公共模块未能成功获取变量");
                }
            ).Request();

            if (variableJToken != null)
            {
                string VariableDeleteErrorStr = LanguageHelper.Translate("${P700.Observer.CPU.VariableDeleteError}");
                string WarningMessageText = LanguageHelper.Translate("${P700.MessageType.Warning}");
                MessageBox.Show(VariableDeleteErrorStr, WarningMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Cancel = true;
            }
        }

        public void AfterDelete(SYRITIALib.SyritiaObjectType ObjectType, SYRITIALib.Variable Variable)
        {
        }

        // Variables the module does not know by the old Id are left to the editor unchanged, and
        // Cancel is not touched.
        public void BeforeChange(SYRITIALib.SyritiaObjectType ObjectType, SYRITIALib.Variable OldVariable, ref SYRITIALib.Variable NewVariable, ref bool Cancel)
        {
            int id = OldVariable.Id;

            log.Debug("调用公共模块获取变量");
            Newtonsoft.Json.Linq.JToken variableJToken = null;
            ServerClient.CreateRequest("/CALVOMEX/GetVariableById", id).Success(
                (variableObject) =>
                {
                    log.Debug("公共模块成功获取变量");
                    variableJToken = variableObject as Newtonsoft.Json.Linq.JToken;
                }
            ).Error(
                (ex) =>
                {
                    log.Error(ex, "公共模块未能成功获取变量");
                }
            ).Request();

            if (variableJToken != null)
            {
                string Category = variableJToken.Value<string>("Category");
                // The fetched token is changed in place, so every category observer sees the IEC
                // address from before the edit under "Address".
                variableJToken["Address"] = OldVariable.IecAddress;
                // A null or unlisted Category reaches the empty else, so the change is allowed.
                if (Category == "SystemVariable")
                {
                    SystemVariableObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                }
                else if (Category == "Channel")
                {
                    ChannelObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                }
                else if (Category == "ChannelStatus")
                {
                    ChannelStatusObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                }
                else if (Category == "ModBus")
                {
                    ModBusVariableObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                }
                else if (Category == "MBS")
                {
                    MBSVariableObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                }
                else if (Category == "ProfiNetVariable")
                {
                    ProfiNetVariableObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                }
                else if (Category == "DP")
                {
                    DPChannelObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                }
                else
                {
                    // nop
                }
            }
        }

        // AfterChange is empty, because category-specific updates happen in BeforeChange.
        public void AfterChange(SYRITIALib.SyritiaObjectType ObjectType, SYRITIALib.Variable OldVariable, ref SYRITIALib.Variable NewVariable)
        {
        }

        // Error code changes need no handling here.
        public void OnErrorCodeChanged(SYRITIALib.SyritiaObjectType ObjectType, ref SYRITIALib.Variable Variable)
        {
        }

        // The check has two stages. A variable known to the module cannot be moved at all, and any
        // other variable cannot be moved into a group the module knows.
        public void BeforeMove(SYRITIALib.SyritiaObjectType ObjectType, SYRITIALib.Variable OldVariable, SYRITIALib.VariableGroup NewVariableGroup, ref bool Cancel)
        {
            int id = OldVariable.Id;

            log.Debug("调用公共模块获取变量");
            Newtonsoft.Json.Linq.JToken variableJToken = null;
            ServerClient.CreateRequest("/CALVOMEX/GetVariableById", id).Success(
                (variableObject) =>
                {
                    log.Debug("公共模块成功获取变量");
                    variableJToken = variableObject as Newtonsoft.Json.Linq.JToken;
                }
            ).Error(
                (ex) =>
                {
                    log.Error(ex, "公共模块未能成功获取变量");
                }
            ).Request();

            if (variableJToken != null)
            {
                string VariableMoveErrorStr = LanguageHelper.Translate("${P700.Observer.CPU.VariableMoveError}");
                string WarningMessageText = LanguageHelper.Translate("${P700.MessageType.Warning}");
                MessageBox.Show(VariableMoveErrorStr, WarningMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Cancel = true;
            }
            else
            {
                // The target group's name is sent as it is, without the null or empty check the
                // other hooks use.
                var groupName = NewVariableGroup.Name;
                log.Debug("调用公共模块获取变量分组");
                Newtonsoft.Json.Linq.JToken groupJToken = null;
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByName", groupName).Success(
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
                    string VariableMoveIntoErrorStr = LanguageHelper.Translate("${P700.Observer.CPU.VariableMoveIntoError}");
                    string WarningMessageText = LanguageHelper.Translate("${P700.MessageType.Warning}");
                    MessageBox.Show(VariableMoveIntoErrorStr, WarningMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Cancel = true;
                }
            }
        }

        // AfterMove is empty. Only BeforeMove can stop a move.
        public void AfterMove(SYRITIALib.SyritiaObjectType ObjectType, SYRITIALib.Variable NewVariable, SYRITIALib.VariableGroup OldVariableGroup)
        {
        }
    }
}
