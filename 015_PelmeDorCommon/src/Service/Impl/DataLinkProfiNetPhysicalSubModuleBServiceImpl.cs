/*
 * Removes a PROFINET physical submodule and everything attached to it, in a fixed order. First the
 * global variable group keyed by the module id is deleted through the event server. Then the
 * variable group list, the argument group list and the data length references are deleted through
 * the injected services. Next the position the module held under its slave is released, and the
 * module record is deleted last. Each step runs even if an earlier one fails, because request
 * failures are only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 数据链接层PROFINET物理子模块B服务接口的实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetPhysicalSubModuleBService",
        Type = typeof(IDataLinkProfiNetPhysicalSubModuleBService))]
    public class DataLinkProfiNetPhysicalSubModuleBServiceImpl : IDataLinkProfiNetPhysicalSubModuleBService
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 数据链接层PROFINET子模块位置C释放器
        /// </summary>
        [AppResource("DataLinkProfiNetSubModulePositionCReleaser")]
        public IDataLinkProfiNetSubModulePositionCReleaser PositionReleaser;

        /// <summary>
        /// 数据链接层PROFINET数据长度引用B服务
        /// </summary>
        [AppResource("DataLinkProfiNetDataLengthReferenceBService")]
        public IDataLinkProfiNetDataLengthReferenceBService DataLengthReferenceService;

        /// <summary>
        /// 数据链接层PROFINET变量分组B服务
        /// </summary>
        [AppResource("DataLinkProfiNetVariableGroupBService")]
        public IDataLinkProfiNetVariableGroupBService VariableGroupService;

        /// <summary>
        /// 数据链接层PROFINET参数分组B服务
        /// </summary>
        [AppResource("DataLinkProfiNetArgumentGroupBService")]
        public IDataLinkProfiNetArgumentGroupBService ArgumentGroupService;

        /// <summary>
        /// 删除PROFINET物理子模块
        /// </summary>
        /// <param name="param">删除PROFINET物理子模块的参数</param>
        public void DeleteModule(JToken param)
        {
            log.Debug("删除PROFINET物理子模块...");
            {
                // Id is the submodule being deleted; ParentId is the slave under which its
                // position was allocated.
                string moduleId = param.Value<string>("Id");
                string slaveId = param.Value<string>("ParentId");

                log.Debug("删除PROFINET虚拟子模块的全局变量分组");
                // Only the module id is sent; a failure reaches the Error handler and the
                // remaining steps still run.
                ServerClient
                    .CreateRequest("/CALVOMEX/DeleteGroupByDataId", moduleId)
                    .Success(_ =>
                    {
                        log.Debug("成功删除PROFINET虚拟子模块的全局变量分组");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "未能成功删除PROFINET虚拟子模块的全局变量分组");
                    })
                    .Request();

                // 删除变量分组集
                VariableGroupService.DeleteGroupList(moduleId);

                // 删除参数分组列表
                ArgumentGroupService.DeleteGroupList(moduleId);

                // 删除数据长度引用
                DataLengthReferenceService.DeleteReferenceByParentId(moduleId);

                // 释放模块位置
                JToken releaseParam = new JObject();
                // The releaser needs both the slave id and the module id to find the position this
                // module holds under this slave.
                releaseParam["ParentId"] = slaveId;
                releaseParam["DataId"] = moduleId;
                PositionReleaser.FreePosition(releaseParam);

                log.Debug("调用数据库模块删除PROFINET物理子模块");
                // The module record goes last, after every item that refers to it by moduleId has
                // been removed or released.
                ServerClient
                    .CreateRequest("/ProfiNet/Sub/DeleteModule", moduleId)
                    .Success(_ =>
                    {
                        log.Debug("数据库模块成功删除PROFINET物理子模块");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功删除PROFINET物理子模块");
                    })
                    .Request();
            }
            // Reached whether or not the requests above succeeded, since errors are logged rather
            // than thrown.
            log.Debug("删除完成");
        }
    }
}
