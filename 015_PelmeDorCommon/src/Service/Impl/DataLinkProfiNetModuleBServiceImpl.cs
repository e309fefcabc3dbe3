/*
 * Deletes one PROFINET module, identified by the Id and ParentId in the given token, together with
 * what depends on it. The system submodule hub, the physical submodule hub and the data-length
 * references under the module are removed first. Its position is freed next, and the module record
 * itself is deleted last. No step checks the result of the one before it; only the final delete
 * logs its own success or failure.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetModuleBService", Type = typeof(IDataLinkProfiNetModuleBService))]
    public class DataLinkProfiNetModuleBServiceImpl : IDataLinkProfiNetModuleBService
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource(Name = "DataLinkProfiNetModulePositionBCReleaser")]
        public IDataLinkProfiNetModulePositionBCReleaser PositionReleaser;
        [AppResource(Name = "DataLinkProfiNetDataLengthReferenceBService")]
        public IDataLinkProfiNetDataLengthReferenceBService DataLengthReferenceService;
        [AppResource(Name = "DataLinkProfiNetSystemSubModuleHubBService")]
        public IDataLinkProfiNetSystemSubModuleHubBService SystemSubModuleHubService;
        [AppResource(Name = "DataLinkProfiNetSubModuleHubBService")]
        public IDataLinkProfiNetSubModuleHubBService SubModuleHubService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void DeleteModule(JToken param)
        {
            log.Debug("删除PROFINET物理子模块...");

            //获取必要值
            string id = param.Value<string>("Id");
            // Id is the module itself and serves as the parent key for the three cleanup calls.
            // ParentId is needed only to find the module's position.
            string parentId = param.Value<string>("ParentId");

            //删除系统子模块块
            SystemSubModuleHubService.DeleteHubByParentId(id);
            //删除物理子模块块
            SubModuleHubService.DeleteHubByParentId(id);
            //删除数据长度配置
            DataLengthReferenceService.DeleteReferenceByParentId(id);
            //释放模块位置
            JToken freePositionParam = new JObject();
            // The position is found under the module's parent and matched by the module's id as
            // DataId, the same pair that was used when it was allocated.
            freePositionParam["ParentId"] = parentId;
            freePositionParam["DataId"] = id;
            PositionReleaser.FreePosition(freePositionParam);
            //调用数据库模块删除PROFINET模块
            log.Debug("调用数据库模块删除PROFINET模块");
            ServerClient
                .CreateRequest("/ProfiNet/DeleteModule", id)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功删除PROFINET模块");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除PROFINET模块");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
