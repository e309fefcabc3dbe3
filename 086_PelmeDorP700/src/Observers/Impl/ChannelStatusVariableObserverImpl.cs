/*
 * Checks and applies an edit to a variable linked to a channel status record, reporting refusal
 * through the ref Cancel flag. A change of data type or address is refused with an error box, and
 * a rename is refused when a variable with the new name already exists. Otherwise the status
 * record is fetched by the old variable's DataId. The variable and the record then both get the
 * new Name, OPC and Description inside one SqlSession transaction, which commits only if neither
 * update's Error callback throws.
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
using TorvoLin;

namespace PelmeDor.P700.Observers.Impl
{
    [AppService(
        Names = new string[] { "ChannelStatusVariableObserver" },
        Types = new Type[] { typeof(IChannelStatusVariableObserver) })]
    public class ChannelStatusVariableObserverImpl : IChannelStatusVariableObserver
    {
        [AppResource]
        public IEventServerClient ServerClient;
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        //修改之前判断
        public void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel)
        {
            // The old values come from the stored token; the new ones come from the Variable being
            // saved.
            string variableOldName = oldVariableJToken.Value<string>("Name");
            string variableOldDataType = oldVariableJToken.Value<string>("DataType");
            string variableOldAddress = oldVariableJToken.Value<string>("Address");

            // All four messages are translated up front, even when no check fails.
            string message1 = LanguageHelper.Translate("${P700.Observer.Channel.VariableNameRepeat}");
            string message2 = LanguageHelper.Translate("${P700.Observer.Channel.VariableDataTypeEditError}");
            string message3 = LanguageHelper.Translate("${P700.Observer.Channel.VariableAddressEditError}");
            string warning = LanguageHelper.Translate("${P700.MessageType.Warning}");

            // The checks run in order and stop at the first one that fails: data type, then
            // address, then name.
            if (variableOldDataType != NewVariable.DataType)
            {
                MessageBox.Show(message2, warning, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Cancel = true;
            }
            else if (variableOldAddress != NewVariable.IecAddress)
            {
                MessageBox.Show(message3, warning, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Cancel = true;
            }
            else
            {
                //如果名字改变则调用公共模块中的相关方法
                if (variableOldName != NewVariable.Name)
                {
                    //调用公共模块获取变量的方法
                    string name = NewVariable.Name;
                    log.Debug("调用公共模块获取变量");
                    JToken variableJToken = null;
                    ServerClient
                        .CreateRequest("/CALVOMEX/GetVariableByName", name)
                        .Success(delegate (object variableObject)
                        {
                            log.Debug("公共模块成功获取变量");
                            variableJToken = variableObject as JToken;
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "公共模块未能成功获取变量");
                        })
                        .Request();

                    // Any token returned means the new name is already taken. For example,
                    // renaming to "Pump" while "Pump" exists cancels the edit. A failed lookup
                    // leaves the token null, and the edit continues.
                    if (variableJToken != null)
                    {
                        MessageBox.Show(message1, warning, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Cancel = true;
                    }
                }

                // Cancel is true here either because the caller passed it in or because the
                // duplicate check set it.
                if (!Cancel)
                {
                    //调用扩展模块中的相关方法
                    string dataId = oldVariableJToken.Value<string>("DataId");
                    // The status record is looked up by the old variable's DataId; if it is
                    // missing, neither record is updated; if the lookup fails, the edit is cancelled.
                    log.Debug("调用数据库模块获取通道状态变量");
                    JToken channelStatusJToken = null;
                    bool lookupFailed = false;
                    ServerClient
                        .CreateRequest("/ChannelStatusVariable/GetVariable", dataId)
                        .Success(delegate (object variableObject)
                        {
                            log.Debug("数据库模块成功获取通道状态变量");
                            channelStatusJToken = variableObject as JToken;
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取通道状态变量");
                            lookupFailed = true;
                        })
                        .Request();
                    // This overwrites Cancel, but that is safe because this branch only runs when
                    // Cancel was false, so it becomes true only on a failed lookup.
                    Cancel = lookupFailed;

                    if (channelStatusJToken != null)
                    {
                        //修改变量模型
                        JToken variableInfo = oldVariableJToken.DeepClone();
                        variableInfo["Name"] = NewVariable.Name;
                        variableInfo["OPC"] = NewVariable.OPC;
                        variableInfo["Description"] = NewVariable.Comment;

                        //修改通道状态变量模型
                        channelStatusJToken["Name"] = NewVariable.Name;
                        channelStatusJToken["OPC"] = NewVariable.OPC;
                        channelStatusJToken["Description"] = NewVariable.Comment;

                        // The transaction wraps both updates, so a failure in either rolls back
                        // the pair.
                        SqlSession.BeginTransaction();
                        try
                        {
                            log.Debug("调用公共模块修改变量");
                            ServerClient
                                .CreateRequest("/CALVOMEX/Observer/UpdateVariable", variableInfo)
                                .Success(delegate (object _)
                                {
                                    log.Debug("公共模块成功修改变量");
                                })
                                .Error((Exception ex) =>
                                {
                                    // Throwing from the Error callback turns a failed update into
                                    // an exception for the catch below, which skips Commit.
                                    throw new Exception("公共模块未能成功修改变量", ex);
                                })
                                .Request();

                            log.Debug("调用数据库模块修改通道状态变量");
                            // This runs only if the variable update did not throw, so the record
                            // is never written on its own after a variable failure.
                            ServerClient
                                .CreateRequest("/ChannelStatusVariable/UpdateVariable", channelStatusJToken)
                                .Success(delegate (object _)
                                {
                                    log.Debug("数据库模块成功修改通道状态变量");
                                })
                                .Error((Exception ex) =>
                                {
                                    throw new Exception("数据库模块未能成功修改通道状态变量", ex);
                                })
                                .Request();

                            SqlSession.Commit();
                        }
                        catch (Exception e)
                        {
                            SqlSession.Rollback();
                            // The error is logged and Cancel is set, so a rolled-back write stops
                            // the edit upstream.
                            log.Error(e);
                            Cancel = true;
                        }
                    }
                }
            }
        }
    }
}
