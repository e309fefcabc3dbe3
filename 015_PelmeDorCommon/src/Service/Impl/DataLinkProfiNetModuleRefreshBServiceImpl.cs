/*
 * Refreshes a single PROFINET module from its slave device. UpdateModule fetches the module by the
 * given string and reads the module's ParentId. It then fetches the slave device with that ID and
 * passes the device's Name and Description, with the ParentId and the module token, to the module
 * refresh service. If either fetch yields nothing, it logs an error and stops before any update is
 * made.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>  
    /// PROFINET模块列表的刷新实现
    /// </summary>  
    [AppService(Name = "DataLinkProfiNetModuleRefreshBService", Type = typeof(IDataLinkProfiNetModuleRefreshBService))]
    public class DataLinkProfiNetModuleRefreshBServiceImpl : IDataLinkProfiNetModuleRefreshBService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 服务端客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// PROFINET模块刷新服务
        /// </summary>
        [AppResource("DataLinkProfiNetModuleRefreshAService")]
        public IDataLinkProfiNetModuleRefreshAService ModuleService;

        /// <summary>
        /// 修改PROFINET模块
        /// </summary>
        /// <param name="param">修改模块所需的信息</param>
        public void UpdateModule(string param)
        {
            log.Debug("修改PROFINET模块...");

            // 调用数据库模块获取需要修改的PROFINET模块
            log.Debug("调用数据库模块获取需要修改的PROFINET模块");
            JToken moduleJToken = null;
            // The string parameter is sent as it is to the module lookup.
            ServerClient.CreateRequest("/ProfiNet/GetModule", param)
                .Success((moduleObject) =>
                {
                    log.Debug("数据库模块成功获取需要修改的PROFINET模块");
                    // A reply that is not a JToken leaves moduleJToken null and is handled like a
                    // failed request.
                    moduleJToken = moduleObject as JToken;
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要修改的PROFINET模块");
                }).Request();
            // 向用户详细展示获取PROFINET模块失败原因的情况
            if (moduleJToken == null)
            {
                log.Error("无法获取需要修改的PROFINET模块");
                log.Debug("修改完成");
                return;
            }

            // 获取PROFINET模块的父级ID
            string parentId = moduleJToken.Value<string>("ParentId");
            // 调用数据库模块获取PROFINET从站设备
            log.Debug("调用数据库模块获取PROFINET从站设备");
            JToken deviceJToken = null;
            // The module's ParentId is the device ID used for this lookup.
            ServerClient.CreateRequest("/ProfiNet/Slave/GetDevice", parentId)
                .Success((deviceObject) =>
                {
                    log.Debug("数据库模块成功获取PROFINET从站设备");
                    deviceJToken = deviceObject as JToken;
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET从站设备");
                }).Request();
            // 向用户详细展示获取PROFINET从站设备失败原因的情况
            if (deviceJToken == null)
            {
                log.Error("无法获取PROFINET从站设备");
                log.Debug("修改完成");
                return;
            }

            // 获取模块刷新参数的子级名称
            string name = deviceJToken.Value<string>("Name");
            // 获取模块刷新参数的子级描述
            string description = deviceJToken.Value<string>("Description");

            // Builds the ParentId, Name and Description shape that the module refresh service
            // reads, here taking Name and Description from the device.
            JToken updateModuleParam = new JObject();
            updateModuleParam["ParentId"] = parentId;
            updateModuleParam["Name"] = name;
            updateModuleParam["Description"] = description;
            // The fetched module token supplies the Id that the module refresh service renames and
            // later uses as the parent of its sub-modules.
            ModuleService.UpdateModule(updateModuleParam, moduleJToken);

            log.Debug("修改完成");
        }
    }
}
