/*
 * Vets an edit of a system variable before it takes effect. A change of name or data type is
 * refused outright with a warning. The stored row is then fetched by DataId, and a changed address
 * is refused when the variable lives in storage area M2. An edit that passes these checks is sent
 * to the business module with the new OPC flag, initial value and comment. Each refusal sets
 * Cancel and returns before any update request.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

using static PelmeDor.Common.SystemVariablesModule;

namespace PelmeDor.Common.Observers.Impl
{
    [AppService(Name = "SystemVariableObserver", Type = typeof(ISystemVariableObserver))]
    public class SystemVariableObserverImpl : ISystemVariableObserver
    {
        #region 内部成员

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        #endregion

        public void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel)
        {
            // Name, DataType and Address come from the old token and are compared with the new
            // values.
            string name = oldVariableJToken.Value<string>("Name");
            string dataType = oldVariableJToken.Value<string>("DataType");
            string address = oldVariableJToken.Value<string>("Address");
            // All four messages are translated up front, even when no check fails.
            string namemsg = LanguageHelper.Translate("${SystemVariables.Observer.VariableNameError}");
            string dataTypemsg = LanguageHelper.Translate("${SystemVariables.Observer.DataTypeError}");
            string addressmsg = LanguageHelper.Translate("${SystemVariables.Observer.AddressError}");
            string type = LanguageHelper.Translate("${SystemVariables.MessageType.Warning}");
            //检查变量名称是否相同
            if (name != NewVariable.Name)
            {
                // Name and data type may not be edited. The comparison is exact and
                // case-sensitive, so a change in letter case alone also cancels.
                MessageBox.Show(namemsg, type, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Cancel = true;
                return;
            }
            //检查数据类型是否相同
            if (dataType != NewVariable.DataType)
            {
                MessageBox.Show(dataTypemsg, type, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Cancel = true;
                return;
            }
            //使用数据ID查询系统变量数据
            string dataId = oldVariableJToken.Value<string>("DataId");
            log.Debug("调用数据库模块获取系统变量");
            JToken systemVariableJToken = null;
            // The data ID itself is the request payload, not a wrapped object.
            ServerClient.CreateRequest("/System/GetVariable", dataId)
                .Success((object systemVariableObject) =>
                {
                    log.Debug("数据库模块成功获取系统变量");
                    systemVariableJToken = systemVariableObject as JToken;
                })//操作成功
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取系统变量");
                })//操作失败
                .Request();
            // If no variable came back, the method returns without cancelling and without
            // updating.
            if (systemVariableJToken == null) return;
            //检查存储区是否能更改地址
            string storageArea = systemVariableJToken.Value<string>("StorageArea");
            if (address != NewVariable.IecAddress)
            {
                // Only the M2 area blocks an address change. For example, an address edit on an M2
                // variable cancels, while the same edit on any other area proceeds to the update.
                if (storageArea == "M2")
                {
                    MessageBox.Show(addressmsg, type, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Cancel = true;
                    return;
                }
            }
            //修改系统变量数据
            log.Debug("调用业务模块修改系统变量");
            JToken param = new JObject();
            param["VariableId"] = dataId;
            // Only OPC, the initial value and the comment are forwarded, so the address, name and
            // type are never written by this path.
            param["OPC"] = NewVariable.OPC;
            param["DefaultValue"] = NewVariable.InitialValue;
            param["Description"] = NewVariable.Comment;
            ServerClient.CreateRequest("/Business/Observer/System/UpdateVariable", param)
                .Success((object _) =>
                {
                    log.Debug("业务模块成功修改系统变量");
                })//操作成功
                .Error((Exception ex) =>
                {
                    log.Error(ex, "业务模块未能成功修改系统变量");
                })//操作失败
                .Request();
            return;
        }
    }
}
