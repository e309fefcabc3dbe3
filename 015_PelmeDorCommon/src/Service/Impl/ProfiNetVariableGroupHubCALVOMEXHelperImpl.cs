/*
 * Adds a CALVOMEX group for a variable group hub. AddGroup copies the caller's JSON, sets Category
 * to "ProfiNetVariableGroupHub" and sends it to /CALVOMEX/AddGroup. The hub A service calls it
 * with DataId, Name and Description, where DataId is the hub's parent id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET变量分组集线器全局变量管理助手实现类
    /// </summary>
    [AppService(Name = "ProfiNetVariableGroupHubCALVOMEXHelper", Type = typeof(IProfiNetVariableGroupHubCALVOMEXHelper))]
    public class ProfiNetVariableGroupHubCALVOMEXHelperImpl : IProfiNetVariableGroupHubCALVOMEXHelper
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        // 接口实现

        public void AddGroup(JToken param)
        {
            log.Debug($"添加PROFINET变量分组集线器的全局变量分组...");

            log.Debug($"调用全局变量管理模块添加PROFINET变量分组集线器的全局变量分组");

            // The copy keeps the caller's token unchanged, and a Category already present is
            // replaced.
            JToken addGroupParam = param.DeepClone();
            addGroupParam["Category"] = "ProfiNetVariableGroupHub";
            // 请求全局变量管理模块添加PROFINET变量分组集线器的全局变量分组
            ServerClient
                .CreateRequest("/CALVOMEX/AddGroup", addGroupParam)
                .Success((_) =>
                {
                    log.Debug($"全局变量管理模块成功添加PROFINET变量分组集线器的全局变量分组");
                })
                .Error((ex) =>
                {
                    log.Error(ex, $"全局变量管理模块未能成功添加PROFINET变量分组集线器的全局变量分组");
                })
                .Request();

            // This line is reached after both success and failure, since the Error callback only
            // logs.
            log.Debug($"添加完成");
        }
    }
}
