/*
 * Vets a rename of a system variable group before it takes effect. It first asks the global
 * variable manager whether the new name is already used. A duplicate name shows a warning and sets
 * Cancel. Any other name is passed on to the business module for saving. The two requests run in
 * that order, and the second is only sent when the first has not reported a repeat.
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
    [AppService(Name = "SystemVariableGroupObserver", Type = typeof(ISystemVariableGroupObserver))]
    public class SystemVariableGroupObserverImpl : ISystemVariableGroupObserver
    {
        #region 内部成员

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// ServerClient and LanguageHelper are never assigned in this class, so they must be set
        /// before BeforeChange runs.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        #endregion

        public void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel)
        {
            //检查分组名称是否合法
            string name = NewVariableGroup.Name;
            // An empty name returns without setting Cancel and without sending any update.
            if (string.IsNullOrEmpty(name)) return;
            //检查分组是否重复
            string dataId = oldGroupJToken.Value<string>("DataId");
            log.Debug("调用全局变量管理模块检查变量分组名称是否重复");
            // repeat stays false when the check fails or its Success callback has not set it. In
            // either case the rename is not cancelled and the update request is still sent.
            bool repeat = false;
            JToken param = new JObject();
            param["Name"] = name;
            param["DataId"] = dataId;
            ServerClient.CreateRequest("/CALVOMEX/Repeat/Group/Check", param)
                .Success((object repeatObject) =>
                {
                    log.Debug("公共模块成功获取变量分组");
                    // The reply is cast straight to bool, so a reply of any other type throws
                    // inside the callback.
                    repeat = (bool)repeatObject;
                })//操作成功
                .Error((Exception ex) =>
                {
                    log.Error(ex, "公共模块未能成功获取变量分组");
                })//操作失败
                .Request();
            if (repeat)
            {
                //如果分组名称重复，取消操作并警告
                string msg = LanguageHelper.Translate("${SystemVariables.Observer.VariableGroupNameRepeat}");
                string type = LanguageHelper.Translate("${SystemVariables.MessageType.Warning}");
                MessageBox.Show(msg, type, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Setting Cancel tells the caller to reject the change, and returning here skips
                // the business update.
                Cancel = true;
                return;
            }
            //修改系统变量分组
            log.Debug("调用业务模块修改系统变量分组");
            JToken businessParam = new JObject();
            // GroupId and Name are the same keys the group observer service reads and checks.
            businessParam["GroupId"] = dataId;
            businessParam["Name"] = name;
            ServerClient.CreateRequest("/Business/Observer/System/Variable/UpdateGroup", businessParam)
                .Success((object _) =>
                {
                    log.Debug("业务模块成功修改系统变量分组");
                })//操作成功
                .Error((Exception ex) =>
                {
                    log.Error(ex, "业务模块未能成功修改系统变量分组");
                })//操作失败
                .Request();
            return;
        }
    }
}
