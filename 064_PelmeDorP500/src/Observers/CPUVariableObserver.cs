/*
 * Vetoes edits to variables by checking them against the shared variable module through the event
 * server. An insert is cancelled when a variable of that name already exists there. A delete or
 * move is refused when the variable's Id is found there. A change of a module variable goes to the
 * handler for its Category. A move of a local variable is refused when the target group belongs to
 * the module. Each lookup only logs on failure and leaves its token null, so a failed request
 * never cancels.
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
    [AppService(Name = "CPUVariableObserver")]
    public partial class CPUVariableObserver : ISyritiaVariableObserver2
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// A null or empty name skips the lookup, so such an insert is never cancelled here.
        /// </summary>
        public void BeforeInsert(SyritiaObjectType ObjectType, ref Variable Variable, ref bool Cancel)
        {
            string variableName = Variable.Name;
            if(variableName != null && variableName.Length > 0)
            {
                log.Debug("调用公共模块获取变量");
                JToken variableJToken = null;
                // The lookup is by name, unlike the other hooks, because a variable being inserted
                // may not yet have an Id the module knows.
                ServerClient.CreateRequest("/CALVOMEX/GetVariableByName", variableName).Success(delegate (object variableObject)
                {
                    log.Debug("公共模块成功获取变量");
                    variableJToken = variableObject as JToken;
                }).Error(delegate (Exception ex)
                {
                    log.Error(ex, "公共模块未能成功获取变量");
                }).Request();
                if (variableJToken != null)
                {
                    string message = LanguageHelper.Translate("${P500.CPU.Observer.VariableName.Repeat}");
                    string caption = LanguageHelper.Translate("${P500.CPU.MessageType.Warning}");
                    MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Cancel = true;
                }
            }
        }
        public void AfterInsert(SyritiaObjectType ObjectType, ref Variable Variable)
        {
        }
        
        public void BeforeDelete(SyritiaObjectType ObjectType, Variable Variable, ref bool Cancel)
        {
            // Here the lookup is by Id with no guard, so every delete triggers a request; a
            // variable found in the module can't be deleted from this side.
            int id = Variable.Id;
            log.Debug("调用公共模块获取变量");
            JToken variableJToken = null;
            ServerClient.CreateRequest("/CALVOMEX/GetVariableById", id).Success(delegate (object variableObject)
            {
                log.Debug("公共模块成功获取变量");
                variableJToken = variableObject as JToken;
            }).Error(delegate (Exception ex)
            {
                log.Error(ex, "公共模块未能成功获取变量");
            }).Request();
            if (variableJToken != null)
            {
                string message = LanguageHelper.Translate("${P500.CPU.Observer.Variable.DeleteError}");
                string caption = LanguageHelper.Translate("${P500.CPU.MessageType.Warning}");
                MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Cancel = true;
            }

        }
        public void AfterDelete(SyritiaObjectType ObjectType, Variable Variable)
        {
        }
        
        /// <summary>
        /// Unlike the group observer, there is no separate path for local variables; if the module
        /// doesn't know the Id, the change is allowed unchecked.
        /// </summary>
        public void BeforeChange(SyritiaObjectType ObjectType, Variable OldVariable, ref Variable NewVariable, ref bool Cancel)
        {
            int id = OldVariable.Id;
            // 公共模块
            log.Debug("调用公共模块获取变量");
            JToken variableJToken = null;
            ServerClient.CreateRequest("/CALVOMEX/GetVariableById", id).Success(delegate (object variableObject)
            {
                log.Debug("公共模块成功获取变量");
                variableJToken = variableObject as JToken;
            }).Error(delegate (Exception ex)
            {
                log.Error(ex, "公共模块未能成功获取变量");
            }).Request();

            if (variableJToken != null)
            {
                // Category is not checked for null or empty; such a value matches no branch below
                // and the change goes through.
                string type = variableJToken.Value<string>("Category");

                // The handlers get Address set from the old variable's IEC address, replacing
                // whatever the module returned in that key.
                variableJToken["Address"] = OldVariable.IecAddress;

                // The variable categories differ from the group ones: ModBus, Channel and
                // ChannelVariable appear here, while ChannelGroup and ModBusSlave do not.
                if (type == "SystemVariable")
                    SystemVariableObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                else if (type == "DefaultMQTT")
                    DefaultMQTTVariableObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                else if (type == "SytavikMQTT")
                    SytavikMQTTVariableObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                else if (type == "SytavikMQTTSystem")
                    SytavikMQTTSystemVariableObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                else if (type == "PLC")
                    PLCVariableService.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                else if (type == "MBS")
                    MBSVariableObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                else if (type == "ModBus")
                    ModBusVariableObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                else if (type == "Channel")
                    ChannelObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
                else if (type == "ChannelVariable")
                    ChannelVariableObserver.BeforeChange(variableJToken, ref NewVariable, ref Cancel);
            }
        }
        public void AfterChange(SyritiaObjectType ObjectType, Variable OldVariable, ref Variable NewVariable)
        {
        }
       
        /// <summary>
        /// Error-code changes are accepted with no action.
        /// </summary>
        public void OnErrorCodeChanged(SyritiaObjectType ObjectType, ref Variable Variable)
        {
        }
        
        /// <summary>
        /// There are two checks in order. A module variable may not leave its group at all, and
        /// only a local variable gets the second check on its target.
        /// </summary>
        public void BeforeMove(SyritiaObjectType ObjectType, Variable OldVariable, VariableGroup NewVariableGroup, ref bool Cancel)
        {
            int id = OldVariable.Id;
            log.Debug("调用公共模块获取变量");
            JToken variableJToken = null;
            ServerClient.CreateRequest("/CALVOMEX/GetVariableById", id).Success(delegate (object variableObject)
            {
                log.Debug("公共模块成功获取变量");
                variableJToken = variableObject as JToken;
            }).Error(delegate (Exception ex)
            {
                log.Error(ex, "公共模块未能成功获取变量");
            }).Request();
            if (variableJToken != null)
            {
                string message = LanguageHelper.Translate("${P500.CPU.Observer.Variable.MoveError}");
                string caption = LanguageHelper.Translate("${P500.CPU.MessageType.Warning}");
                MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Cancel = true;
            }
            else
            {
                // The target group name is sent without an empty check. For example, moving a
                // local variable into a group "X" that the module holds finds "X" and cancels with
                // MoveIntoError.
                string groupName = NewVariableGroup.Name;
                log.Debug("调用公共模块获取变量分组");
                JToken groupJToken = null;
                ServerClient.CreateRequest("/CALVOMEX/GetGroupByName", groupName).Success(delegate (object groupObject)
                {
                    log.Debug("公共模块成功获取变量分组");
                    groupJToken = (groupObject as JToken);
                }).Error(delegate (Exception ex)
                {
                    log.Error(ex, "公共模块未能成功获取变量分组");
                }).Request();
                if (groupJToken != null)
                {
                    string message = LanguageHelper.Translate("${P500.CPU.Observer.Variable.MoveIntoError}");
                    string caption = LanguageHelper.Translate("${P500.CPU.MessageType.Warning}");
                    MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Cancel = true;
                }
            }
        }
        /// <summary>
        /// Nothing runs after a move.
        /// </summary>
        public void AfterMove(SyritiaObjectType ObjectType, Variable NewVariable, VariableGroup OldVariableGroup)
        {
        }
    }
}
