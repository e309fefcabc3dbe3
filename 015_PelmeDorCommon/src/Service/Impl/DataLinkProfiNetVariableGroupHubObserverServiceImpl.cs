/*
 * Renames the PROFINET variable group hub that belongs to a parent device, in two places. It first
 * looks up the hub by ParentId to confirm that it exists. If the hub is found, the caller's
 * parameters go unchanged to the database observer endpoint, and a DataId/Name pair goes to the
 * global variable management (CALVOMEX) endpoint. Both update calls are sent whether or not the
 * first one succeeded.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET集线器观察员服务实现类
    /// </summary>
    [AppService(Name = "DataLinkProfiNetVariableGroupHubObserverService", Type = typeof(IDataLinkProfiNetVariableGroupHubObserverService))]
    public class DataLinkProfiNetVariableGroupHubObserverServiceImpl: IDataLinkProfiNetVariableGroupHubObserverService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// CSS客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 根据父设备eId修改集线器
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdateHubByParentId(JToken param)
        {
            log.Debug("修改PROFINET变量分组集线器...");
            do
            {
                //获取参数
                var parentId = param.Value<string>("ParentId");
                var name = param.Value<string>("Name");

                //调用数据库获取需要修改的集线器
                log.Debug("调用数据库模块获取需要修改的PROFINET变量分组集线器");
                JToken hubJToken = null;
                // The fetched hub is only used as an existence check; none of its fields are read
                // later.
                ServerClient.CreateRequest("/ProfiNet/Variable/Group/GetHubByParentId", parentId)
                    .Success(hubObject =>
                    {
                        log.Debug("数据库模块获取需要修改的PROFINET变量分组集线器");
                        hubJToken = hubObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要修改的PROFINET变量分组集线器");
                    })
                    .Request();
                // If no hub exists for this parent, nothing is updated, and no error is logged
                // beyond the request's own callback.
                if(hubJToken == null)
                {
                    break;
                }

                //修改集线器
                log.Debug("调用数据库模块修改PTROFINET变量分组集线器");
                // The original param, with its ParentId and Name and any other keys it carries, is
                // forwarded as is.
                ServerClient.CreateRequest("/Observer/ProfiNet/Variable/Group/Hub/UpdateNameByParentId", param)
                    .Success(_ =>
                    {
                        log.Debug("数据库模块成功修改PTROFINET变量分组集线器");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功修改PTROFINET变量分组集线器");
                    })
                    .Request();
                log.Debug("调用全局变量管理模块修改PTROFINET变量分组集线器的全局变量分组");
                JToken calvomexParam = new JObject();
                // The global variable group is identified by the parent device id, sent as DataId
                // together with the new Name.
                calvomexParam["DataId"] = parentId;
                calvomexParam["Name"] = name;
                ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateGroup", calvomexParam)
                    .Success(_ =>
                    {
                        log.Debug("全局变量管理模块成功修改PTROFINET变量分组集线器的全局变量分组");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "全局变量管理模块未能成功修改PTROFINET变量分组集线器的全局变量分组");
                    })
                    .Request();
            } while (false);
            log.Debug("修改完成");
        }
    }
}
