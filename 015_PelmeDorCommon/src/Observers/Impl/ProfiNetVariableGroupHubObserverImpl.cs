/*
 * Before a PROFINET variable group is renamed, asks the global variable service whether the new
 * name is already used, given this group's DataId. If it is, the change is cancelled with an error
 * box; otherwise the name is forwarded to the business module's hub update, with that DataId sent
 * as ParentId. An empty new name leaves Cancel untouched and sends nothing.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using TorvoLin;

namespace PelmeDor.Common.Observers.Impl
{
    /// <summary>
    /// PROFINET变量分组集线器监听程序实现
    /// </summary>
    [AppService(Name = "ProfiNetVariableGroupHubObserver", Type = typeof(IProfiNetVariableGroupHubObserver))]
    public class ProfiNetVariableGroupHubObserverImpl : IProfiNetVariableGroupHubObserver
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
        /// 修改PROFINET变量分组集线器之前的操作
        /// </summary>
        /// <param name="oldGroupJToken">PROFINET变量分组集线器</param>
        /// <param name="NewVariableGroup">修改后的变量分组</param>
        /// <param name="Cancel">取消变量修改</param>
        public void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel)
        {
            string groupName = NewVariableGroup.Name;
            if (!string.IsNullOrEmpty(groupName))
            {
                string dataId = oldGroupJToken.Value<string>("DataId");
                log.Debug("调用全局变量管理模块检查变量分组名称是否重复");
                // repeat is read right after Request returns, so only a Success callback that has
                // run by then can block the rename; a failed check leaves it false and the update
                // goes ahead.
                bool repeat = false;
                JToken repeatRequestJToken = new JObject();
                repeatRequestJToken["Name"] = groupName;
                repeatRequestJToken["DataId"] = dataId;
                ServerClient.CreateRequest("/CALVOMEX/Repeat/Group/Check", repeatRequestJToken)
                    .Success(delegate (Object repeatObject)
                    {
                        // The check reply must be a boxed bool for the cast below to succeed.
                        log.Debug("全局变量管理模块成功检查变量分组名称是否重复");
                        //更改
                        repeat = (bool)repeatObject;
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "全局变量管理模块未能成功检查变量分组名称是否重复");
                    })
                    .Request();
                if (repeat)
                {
                    string repeatTips = LanguageHelper.Translate("${ProfiNet.Observer.Variable.Group.NameRepeat}");
                    string repeatTitle = LanguageHelper.Translate("${ProfiNet.MessageType.Error}");
                    System.Windows.Forms.MessageBox.Show(repeatTips, repeatTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    // Setting Cancel rejects the new group name, and nothing is sent to the
                    // business module.
                    Cancel = true;
                }
                else
                {
                    log.Debug("调用业务模块修改PROFINET变量分组集线器");
                    JToken requestJToken = new JObject();
                    requestJToken["ParentId"] = dataId;
                    requestJToken["Name"] = groupName;
                    // The outcome of this update does not touch Cancel: a failure is only logged
                    // and the rename still goes through.
                    ServerClient.CreateRequest("/Business/Observer/ProfiNet/Variable/Group/UpdateHubByParentId", requestJToken)
                        .Success(delegate (Object _)
                        {
                            log.Debug("业务模块成功修改PROFINET变量分组集线器");
                        })
                        .Error(delegate (Exception ex)
                        {
                            log.Error(ex, "业务模块未能成功修改PROFINET变量分组集线器");
                        })
                        .Request();
                }

            }

        }


    }
}
