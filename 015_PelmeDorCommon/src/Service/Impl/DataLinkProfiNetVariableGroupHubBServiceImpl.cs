/*
 * Removes a PROFINET variable group hub and what belongs to it, given the hub's parent id.
 * DeleteHubByParentId first checks that a hub exists for that id. It then deletes the group list
 * through the variable group B service, then the CALVOMEX group whose data id is that parent id,
 * and last the hub record itself.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET变量分组集线器数据链B服务实现类
    /// </summary>
    [AppService(Name = "DataLinkProfiNetVariableGroupHubBService", Type = typeof(IDataLinkProfiNetVariableGroupHubBService))]
    public class DataLinkProfiNetVariableGroupHubBServiceImpl : IDataLinkProfiNetVariableGroupHubBService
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

        /// <summary>
        /// PROFINET变量分组集线器全局变量管理释放器
        /// </summary>
        [AppResource(name: "ProfiNetVariableGroupHubCALVOMEXReleaser")]
        public IProfiNetVariableGroupHubCALVOMEXReleaser CALVOMEXReleaser;

        /// <summary>
        /// PROFINET变量分组数据链B服务
        /// </summary>
        [AppResource(name: "DataLinkProfiNetVariableGroupBService")]
        public IDataLinkProfiNetVariableGroupBService GroupService;

        // 接口实现

        public void DeleteHubByParentId(string param)
        {
            log.Debug($"删除PROFINET变量分组集线器...");

            // 父标识是需要删除的PROFINET变量分组集线器的标识

            // 调用数据库模块获取需要删除的PROFINET变量分组集线器
            JToken hubJToken = null;

            // A failed lookup and a reply that is not a JToken both leave hubJToken null, which
            // ends the method with nothing deleted.
            log.Debug($"调用数据库模块获取需要删除的PROFINET变量分组集线器");

            ServerClient
                .CreateRequest("/ProfiNet/Variable/Group/GetHubByParentId", param)
                .Success((hubObject) =>
                {
                    log.Debug($"数据库模块成功获取需要删除的PROFINET变量分组集线器");

                    hubJToken = hubObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, $"数据库模块未能成功获取需要删除的PROFINET变量分组集线器");
                })
                .Request();

            // 判断是否存在需要删除的集线器
            if(hubJToken == null)
            {
                log.Debug($"删除完成");
                return;
            }

            // The same parent id string is passed to every step. The hub's own id from the lookup
            // is not used.
            GroupService.DeleteGroupList(param);
            
            CALVOMEXReleaser.DeleteGroup(param);

            log.Debug($"调用数据库模块删除PROFINET变量分组集线器");

            // The hub record is removed only after the group list and the CALVOMEX group have been
            // handled.
            ServerClient
                .CreateRequest("/ProfiNet/Variable/Group/DeleteHubByParentId", param)
                .Success((_) =>
                {
                    log.Debug($"数据库模块成功删除PROFINET变量分组集线器");
                })
                .Error((ex) =>
                {
                    log.Error(ex, $"数据库模块未能成功删除PROFINET变量分组集线器");
                })
                .Request();
            
            log.Debug($"删除完成");
        }
    }
}
