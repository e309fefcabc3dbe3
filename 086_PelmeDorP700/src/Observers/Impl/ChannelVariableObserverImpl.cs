/*
 * Runs before a channel-bound variable is changed and decides through the ref Cancel flag whether
 * the edit may go through. The data type and address of such a variable are fixed, and a new name
 * must not already belong to another variable. When these checks pass, the channel row found by
 * the old variable's DataId gets the same new Name, OPC and Description as the variable. Both
 * writes are sent inside one SqlSession transaction and roll back together when either update's
 * Error callback throws.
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
        Names = new string[] { "ChannelVariableObserver" },
        Types = new Type[] { typeof(IChannelVariableObserver) })]
    public class ChannelVariableObserverImpl : IChannelVariableObserver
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
            // The old values come from the stored token and are compared with the Variable about
            // to be saved.
            string variableOldName = oldVariableJToken.Value<string>("Name");
            string variableOldDataType = oldVariableJToken.Value<string>("DataType");
            string variableOldAddress = oldVariableJToken.Value<string>("Address");

            string message1 = LanguageHelper.Translate("${P700.Observer.Channel.VariableNameRepeat}");
            string message2 = LanguageHelper.Translate("${P700.Observer.Channel.VariableDataTypeEditError}");
            string message3 = LanguageHelper.Translate("${P700.Observer.Channel.VariableAddressEditError}");
            string warning = LanguageHelper.Translate("${P700.MessageType.Warning}");

            // Only the first failing check runs. A data type change is reported before an address
            // change, and a name check happens only when both are unchanged.
            if (variableOldDataType != NewVariable.DataType)
            {
                MessageBox.Show(message2, warning, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Cancel = true;
            }
            else  if (variableOldAddress != NewVariable.IecAddress)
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

                    // A returned token means another variable already has this name. When the
                    // lookup itself fails, the token stays null, so the rename is not blocked
                    // here.
                    if (variableJToken != null)
                    {
                        MessageBox.Show(message1, warning, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Cancel = true;
                    }
                }

                // Cancel is true here either because the caller passed it in or because the name
                // check set it.
                if (!Cancel)
                {
                    //调用扩展模块中的相关方法
                    string dataId = oldVariableJToken.Value<string>("DataId");
                    log.Debug("调用数据库模块获取通道");
                    JToken channelJToken = null;
                    // The channel is found by the old variable's DataId; if it is not returned, no
                    // update happens; if the lookup fails, the edit is cancelled.
                    bool lookupFailed = false;
                    ServerClient
                        .CreateRequest("/Channel/GetChannel", dataId)
                        .Success(delegate (object variableObject)
                        {
                            log.Debug("数据库模块成功获取通道");
                            channelJToken = variableObject as JToken;
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取通道");
                            lookupFailed = true;
                        })
                        .Request();
                    // Cancel was false on entry to this branch, so this assignment only turns it
                    // true when the channel lookup failed.
                    Cancel = lookupFailed;


                    // A null channel, whether missing or lookup failed, skips both updates,
                    // leaving the variable and the channel unchanged.
                    if (channelJToken != null)
                    {
                        //修改变量模型
                        JToken variableInfo = oldVariableJToken.DeepClone();
                        variableInfo["Name"] = NewVariable.Name;
                        variableInfo["OPC"] = NewVariable.OPC;
                        variableInfo["Description"] = NewVariable.Comment;

                        //修改通道模型
                        channelJToken["Name"] = NewVariable.Name;
                        channelJToken["OPC"] = NewVariable.OPC;
                        channelJToken["Description"] = NewVariable.Comment;

                        // The transaction groups the variable update and the channel update so
                        // they commit or roll back together.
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
                                    // The Error callbacks throw instead of logging, so a failed
                                    // update reaches the catch below before Commit is reached.
                                    throw new Exception("公共模块未能成功修改变量", ex);
                                })
                                .Request();

                            log.Debug("调用数据库模块修改通道");
                            // Sent only after the variable update succeeds, because a throw above
                            // jumps straight to the catch.
                            ServerClient
                                .CreateRequest("/Channel/UpdateChannel", channelJToken)
                                .Success(delegate (object _)
                                {
                                    log.Debug("数据库模块成功修改通道");
                                })
                                .Error((Exception ex) =>
                                {
                                    throw new Exception("数据库模块未能成功修改通道", ex);
                                })
                                .Request();

                            // Reached only when neither Error callback threw.
                            SqlSession.Commit();
                        }
                        catch (Exception e)
                        {
                            SqlSession.Rollback();
                            // Cancel is set here, so a rolled-back write stops the edit upstream.
                            Cancel = true;
                            log.Error(e);
                        }
                    }
                }
            }
        }
    }
}
