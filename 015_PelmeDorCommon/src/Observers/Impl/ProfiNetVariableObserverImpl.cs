/*
 * Vets an edit of a PROFINET variable before it is applied. The data type and IEC address must
 * stay as they were, and a changed name must not already be in use. The accepted name, OPC value,
 * initial value and comment are then written through the business module. Every rejection shows a
 * translated error box and sets Cancel, and a failed business update also sets Cancel, unlike the
 * variable group observer.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using SYRITIALib;
using TorvoLin;
using System.Diagnostics;

namespace PelmeDor.Common.Observers.Impl
{
    /// <summary>
    /// PROFINET变量监听程序实现
    /// </summary>
    [AppService(Name = "ProfiNetVariableObserver", Type = typeof(IProfiNetVariableObserver))]
    public class ProfiNetVariableObserverImpl : IProfiNetVariableObserver
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端客户端资源
        /// </summary>
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        /// <summary>
        /// 语言帮助类资源
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper = null;

        /// <summary>
        /// 修改PROFINET变量之前的操作
        /// </summary>
        /// <param name="oldVariableJToken">PROFINET变量</param>
        /// <param name="NewVariable">修改后的PROFINET变量</param>
        /// <param name="Cancel">取消PROFINET变量修改</param>
        public void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel)
        {
            string oldName = oldVariableJToken.Value<string>("Name");
            string oldDataType = oldVariableJToken.Value<string>("DataType");
            string oldAddress = oldVariableJToken.Value<string>("Address");
            // All messages are translated up front, even though at most one is shown.
            string repeatError = LanguageHelper.Translate("${ProfiNet.Observer.Variable.NameRepeat}");
            string dataTypeError = LanguageHelper.Translate("${ProfiNet.Observer.Variable.DataTypeError}");
            string addressError = LanguageHelper.Translate("${ProfiNet.Observer.Variable.AddressError}");
            string errorTitle = LanguageHelper.Translate("${ProfiNet.MessageType.Error}");

            // Type is checked before address, and only the first mismatch is reported. Both
            // comparisons are ordinal and case-sensitive, so "INT" versus "int" counts as a
            // change, and a null old value differs from any non-null new one.
            if(oldDataType != NewVariable.DataType)
            {
                System.Windows.Forms.MessageBox.Show(
                        dataTypeError,
                       errorTitle, System.Windows.Forms.MessageBoxButtons.OK,
                       System.Windows.Forms.MessageBoxIcon.Error);
                Cancel = true;
            }
            else if (oldAddress != NewVariable.IecAddress)
            {
                System.Windows.Forms.MessageBox.Show(
                       addressError,
                      errorTitle, System.Windows.Forms.MessageBoxButtons.OK,
                      System.Windows.Forms.MessageBoxIcon.Error);
                Cancel = true;
            }
            else
            {
                string oldDataId = oldVariableJToken.Value<string>("DataId");
                // The duplicate check runs only when the name actually changes, so saving under
                // the same name does not call the global variable service.
                if (oldName != NewVariable.Name)
                {
                    string newName = NewVariable.Name;

                    log.Debug("调用全局变量管理模块检查变量名称是否重复");
                    bool repeat = false;
                    JToken repeatRequestJToken = new JObject();
                    repeatRequestJToken["Name"] = newName;
                    repeatRequestJToken["DataId"] = oldDataId;
                    ServerClient.CreateRequest("/CALVOMEX/Repeat/Variable/Check", repeatRequestJToken)
                        .Success(delegate (Object repeatObject)
                        {
                            log.Debug("全局变量管理模块成功检查变量名称是否重");
                            // repeat is read right after Request returns; if the check fails, or
                            // its Success callback has not run by then, the name is treated as
                            // free.
                            repeat = (bool)repeatObject;
                        })
                        .Error(delegate (Exception ex)
                        {
                            log.Error(ex, "全局变量管理模块未能成功检查变量名称是否重");
                        })
                        .Request();
                    if (repeat)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            repeatError,
                           errorTitle, System.Windows.Forms.MessageBoxButtons.OK,
                           System.Windows.Forms.MessageBoxIcon.Error);
                        Cancel = true;
                        // Returning here skips the update request, so a duplicate name leaves the
                        // stored variable unchanged.
                        return;
                    }
                }
                log.Debug("调用业务模块修改PROFINET变量");
                // The request is keyed by the old DataId but carries the new name; InitialValue
                // and Comment are sent as DefaultValue and Description.
                JToken updateVariableRequestJToken = new JObject();
                updateVariableRequestJToken["VariableId"] = oldDataId;
                updateVariableRequestJToken["Name"] = NewVariable.Name;
                updateVariableRequestJToken["OPC"] = NewVariable.OPC;
                updateVariableRequestJToken["DefaultValue"] = NewVariable.InitialValue;
                updateVariableRequestJToken["Description"] = NewVariable.Comment;
                bool updateFailed = false;
                ServerClient.CreateRequest("/Business/Observer/ProfiNet/UpdateVariable", updateVariableRequestJToken)
                    .Success(delegate (Object _)
                    {
                        log.Debug("业务模块成功修改PROFINET变量");
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "业务模块未能成功修改PROFINET变量");
                        updateFailed = true;
                    })
                    .Request();
                // Only an Error callback that has run before Request returns cancels the edit.
                if (updateFailed)
                {
                    Cancel = true;
                }
            }
        }
    }
}
