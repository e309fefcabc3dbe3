/*
 * Checks an edit to a ModBus variable before it is applied. Changes to the name, data type or
 * address are refused: the code shows a stop message and sets Cancel. For any other edit it looks
 * up the ModBus record by DataId, copies the new name, OPC flag and comment into both the common
 * variable JSON and that record, and saves both inside one SQL transaction. Any failure in the
 * lookup or in either save sets Cancel.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using PelmeDor.Common.Observers;
using TorvoLin;

namespace PelmeDor.Common.Observers.Impl
{
    [AppService(Names = new string[] { "ModBusVariableObserver" }, Types = new Type[] { typeof(IModBusVariableObserver) })]
    public class ModBusVariableObserverImpl : IModBusVariableObserver
    {
        [AppResource]
        public IEventServerClient ServerClient = null;
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession = null;
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;
        private static Logger log = LogManager.GetCurrentClassLogger();
        // oldVariableJToken must carry Name, DataType, Address and DataId. The checks run in that
        // order, so only the first mismatch is reported. Example: old Name "A" and new Name "B"
        // shows the rename error, and neither the type nor the address is compared.
        public void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel)
        {
            string oldName = oldVariableJToken.Value<string>("Name");
            string oldDataType = oldVariableJToken.Value<string>("DataType");
            string oldAddress = oldVariableJToken.Value<string>("Address");

            // All texts are translated up front, even though at most one message is shown.
            string variableNameModifyError = LanguageHelper.Translate("${ModBus.Observer.ModBus.VariableNameModifyError}");
            string variableNameRepeat = LanguageHelper.Translate("${ModBus.Observer.ModBus.VariableNameRepeat}");
            string variableDataTypeEditError = LanguageHelper.Translate("${ModBus.Observer.ModBus.VariableDataTypeEditError}");
            string variableAddressEidtError = LanguageHelper.Translate("${ModBus.Observer.ModBus.VariableAddressEditError}");
            string secondTitleWarning = LanguageHelper.Translate("${ModBus.MessageType.Warning}");

            if (oldName != NewVariable.Name)
            {
                MessageBox.Show(variableNameModifyError, secondTitleWarning, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                Cancel = true;
            }
            else if (oldDataType != NewVariable.DataType)
            {
                MessageBox.Show(variableDataTypeEditError, secondTitleWarning, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                Cancel = true;
            }
            else if (oldAddress != NewVariable.IecAddress)
            {
                MessageBox.Show(variableAddressEidtError, secondTitleWarning, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                Cancel = true;
            }
            else
            {
                // If the caller has already set Cancel, no lookup or save is done.
                if (!Cancel)
                {
                    string dataId = oldVariableJToken.Value<string>("DataId");
                    log.Debug("调用数据库模块获取MODBUS变量");
                    JToken modbusVariableJToken = null;
                    bool lookupFailed = false;
                    ServerClient.CreateRequest("/ModBusVariable/GetVariable", dataId)
                        .Success(variableObject =>
                        {
                            log.Debug("数据库模块成功获取MODBUS变量");
                            modbusVariableJToken = variableObject as JToken;
                        }).Error(ex =>
                        {
                            log.Error(ex, "数据库模块未能成功获取MODBUS变量");
                            lookupFailed = true;
                        }).Request();
                    // Reached only when Cancel was false, so this sets it to true only on a failed
                    // lookup.
                    Cancel = lookupFailed;
                    // If the lookup fails the edit is cancelled; if it returns a non-JToken, nothing
                    // is updated and the edit still goes ahead.
                    if (modbusVariableJToken != null)
                    {
                        // Works on a deep copy, so the caller's old token keeps its original
                        // values if the save fails.
                        JToken newVariableJToken = oldVariableJToken.DeepClone();
                        newVariableJToken["Name"] = NewVariable.Name;
                        newVariableJToken["OPC"] = NewVariable.OPC;
                        // The variable's Comment is stored under the Description key in both
                        // records.
                        newVariableJToken["Description"] = NewVariable.Comment;

                        // The ModBus record keeps the name under GlobalVariableName, not Name.
                        modbusVariableJToken["GlobalVariableName"] = NewVariable.Name;
                        modbusVariableJToken["OPC"] = NewVariable.OPC;
                        modbusVariableJToken["Description"] = NewVariable.Comment;

                        // Both updates run in one transaction; an Error callback throws, which
                        // reaches the catch, rolls back, is logged and sets Cancel.
                        SqlSession.BeginTransaction();
                        try
                        {
                            log.Debug("调用公共模块修改变量");
                            // The common variable is updated first. If it fails, the ModBus update
                            // is never sent.
                            ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateVariable", newVariableJToken)
                                .Success(_ =>
                                {
                                    log.Debug("公共模块成功修改变量");
                                }).Error(ex =>
                                {
                                    throw new Exception("公共模块未能成功修改变量", ex);
                                }).Request();

                            log.Debug("调用数据库模块修MODBUS变量");
                            ServerClient.CreateRequest("/ModBusVariable/UpdateVariable", modbusVariableJToken)
                                .Success(_ =>
                                {
                                    log.Debug("数据库模块成功修改MODBUS变量");
                                }).Error(ex =>
                                {
                                    throw new Exception("数据库模块未能成功修改MODBUS变量", ex);
                                }).Request();
                            // Commits only after both requests report success.
                            SqlSession.Commit();
                        }
                        catch (Exception ex)
                        {
                            // Rolls back both updates, so neither change stays stored when one
                            // fails.
                            SqlSession.Rollback();
                            log.Error(ex);
                            Cancel = true;
                        }
                    }
                }
            }
        }
    }
}
