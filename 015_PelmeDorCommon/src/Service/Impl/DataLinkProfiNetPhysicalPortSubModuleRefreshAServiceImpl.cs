/*
 * Renames one PROFINET physical port sub-module from the parent's name and description plus its
 * position. UpdateModule reads ParentId, Name and Description from the refresh parameter and Id
 * from the module token. It looks up the position through the sub-module position helper, builds
 * the new name and description, and sends them to the port sub-module update endpoint. This is the
 * non-virtual branch of the port sub-module refresh.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>  
    /// PROFINET物理端口子模块的刷新实现
    /// </summary>  
    [AppService(Name = "DataLinkProfiNetPhysicalPortSubModuleRefreshAService", Type = typeof(IDataLinkProfiNetPhysicalPortSubModuleRefreshAService))]
    public class DataLinkProfiNetPhysicalPortSubModuleRefreshAServiceImpl : IDataLinkProfiNetPhysicalPortSubModuleRefreshAService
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
        /// PROFINET物理端口子模块的刷新位置辅助对象
        /// </summary>
        [AppResource("DataLinkProfiNetSubModuleRefreshPositionHelper")]
        public IDataLinkProfiNetSubModuleRefreshPositionHelper PositionHelper;

        /// <summary>
        /// 修改PROFINET物理端口子模块
        /// </summary>
        /// <param name="updateModuleParam">模块修改参数</param>
        /// <param name="moduleJToken">导向头模块修改所需的信息</param>
        public void UpdateModule(JToken updateModuleParam, JToken moduleJToken)
        {
            log.Debug("修改PROFINET物理端口子模块...");

            // 获取模块刷新参数的父级ID
            string parentId = updateModuleParam.Value<string>("ParentId");
            // 获取模块刷新参数的子级名称
            string name = updateModuleParam.Value<string>("Name");
            // 获取模块刷新参数的子级描述
            string description = updateModuleParam.Value<string>("Description");
            // 获取PROFINET端口子模块的子级ID
            string id = moduleJToken.Value<string>("Id");

            // 获取PROFINET端口子模块的位置
            log.Debug("获取PROFINET端口子模块的位置");
            // ParentId comes from the refresh parameter, and DataId is the port sub-module's own
            // Id.
            JToken refreshPositionParam = new JObject();
            refreshPositionParam["ParentId"] = parentId;
            refreshPositionParam["DataId"] = id;
            JToken positionJToken = PositionHelper.GetPosition(refreshPositionParam);
            // 位置为空的情况
            if (positionJToken == null)
            {
                // Without a position, no update is sent and the method returns normally.
                log.Error("无法获取PROFINET端口子模块的位置");
                log.Debug("修改完成");
                return;
            }

            // 获取数据库端口子模块的位置名称
            string positionName = positionJToken.Value<string>("Name");

            // 获取修改后的名称
            StringBuilder nameBuilder = new StringBuilder(name);
            // Example: Name "Dev1_M03" and position "1" give "Dev1_M03_PSM1". The position is not
            // padded here.
            nameBuilder.Append("_PSM");
            nameBuilder.Append(positionName);
            name = nameBuilder.ToString();

            // 获取修改后的描述
            StringBuilder descriptionBuilder = new StringBuilder(description);
            // Example: Description "Pump Module(3)" and position "1" give "Pump Module(3) Port Sub
            // Module(1)".
            descriptionBuilder.Append(" Port Sub Module(");
            descriptionBuilder.Append(positionName);
            descriptionBuilder.Append(")");
            description = descriptionBuilder.ToString();

            // 调用数据库模块修改PROFINET物理端口子模块
            log.Debug("调用数据库模块修改PROFINET物理端口子模块");
            JToken dataLinkSubModuleParam = new JObject();
            dataLinkSubModuleParam["ModuleId"] = id;
            dataLinkSubModuleParam["Name"] = name;
            dataLinkSubModuleParam["Description"] = description;
            // A failed update is only logged and is not reported to the caller.
            ServerClient.CreateRequest("/Refresh/ProfiNet/Port/Sub/UpdateModule", dataLinkSubModuleParam)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功修改PROFINET物理端口子模块");
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功修改PROFINET物理端口子模块");
                }).Request();

            log.Debug("修改完成");
        }
    }
}
