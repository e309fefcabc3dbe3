/*
 * Renames one PROFINET module from its device's name and description plus the module's slot
 * position, then passes the new name down to the module's sub-modules. UpdateModule gets the
 * position through PositionHelper, builds the name with a two-digit slot number and the
 * description with the raw one, and sends the update. It then calls the system sub-module hub and
 * the sub-module hub with this module as the parent. The B and C services both call into this
 * method, B for one module and C for all modules under a parent.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Linq;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>  
    /// PROFINET模块的刷新实现
    /// </summary>  
    [AppService(Name = "DataLinkProfiNetModuleRefreshAService", Type = typeof(IDataLinkProfiNetModuleRefreshAService))]
    public class DataLinkProfiNetModuleRefreshAServiceImpl : IDataLinkProfiNetModuleRefreshAService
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
        /// PROFINET模块的刷新位置辅助对象
        /// </summary>
        [AppResource("DataLinkProfiNetModuleRefreshPositionHelper")]
        public IDataLinkProfiNetModuleRefreshPositionHelper PositionHelper;
        /// <summary>
        /// ProfiNet系统子模块刷新集线器服务
        /// </summary>
        [AppResource("DataLinkProfiNetSystemSubModuleHubRefreshService")]
        public IDataLinkProfiNetSystemSubModuleHubRefreshService SystemSubModuleHubService;
        /// <summary>
        /// ProfiNet子模块刷新集线器服务
        /// </summary>
        [AppResource("DataLinkProfiNetSubModuleHubRefreshService")]
        public IDataLinkProfiNetSubModuleHubRefreshService SubModuleHubService;

        /// <summary>
        /// 修改PROFINET模块
        /// </summary>
        /// <param name="updateModuleParam">模块修改参数</param>
        /// <param name="moduleJToken">导向头模块修改所需的信息</param>
        public void UpdateModule(JToken updateModuleParam, JToken moduleJToken)
        {
            log.Debug("修改PROFINET模块...");

            // 获取模块刷新参数的父级ID
            string parentId = updateModuleParam.Value<string>("ParentId");
            // 获取模块刷新参数的子级名称
            string name = updateModuleParam.Value<string>("Name");
            // 获取模块刷新参数的子级描述
            string description = updateModuleParam.Value<string>("Description");
            // 获取PROFINET模块的子级ID
            string id = moduleJToken.Value<string>("Id");

            // 获取PROFINET模块的位置
            log.Debug("获取PROFINET模块的位置");
            // ParentId is the device ID passed in by the caller, and DataId is the module's own
            // Id.
            JToken refreshPositionParam = new JObject();
            refreshPositionParam["ParentId"] = parentId;
            refreshPositionParam["DataId"] = id;
            JToken positionJToken = PositionHelper.GetPosition(refreshPositionParam);
            // 位置为空的情况
            if (positionJToken == null)
            {
                // Returning here also skips the sub-module refresh below, so the children keep
                // their old names.
                log.Error("无法获取PROFINET模块的位置");
                log.Debug("修改完成");
                return;
            }

            // 获取模块名称的位置名称
            string positionName = positionJToken.Value<string>("Name");

            // Padding applies only to the name; the description keeps the position as given.
            string modifiedName;
            // 如果是单位数需要补0
            if (positionName.Length < 2)
            {
                // Example: position "3" becomes "03", while "12" or "123" is kept unchanged.
                modifiedName = positionName.PadLeft(2, '0');
            }
            // 不是单位数不需要补0
            else
            {
                modifiedName = positionName;
            }

            // 获取修改后的名称
            StringBuilder nameBuilder = new StringBuilder(name);
            // Example: device name "Dev1" and position "3" give "Dev1_M03".
            nameBuilder.Append("_M");
            nameBuilder.Append(modifiedName);
            name = nameBuilder.ToString();

            // 获取修改后的描述
            StringBuilder descriptionBuilder = new StringBuilder(description);
            // Example: description "Pump" and position "3" give "Pump Module(3)".
            descriptionBuilder.Append(" Module(");
            descriptionBuilder.Append(positionName);
            descriptionBuilder.Append(")");
            description = descriptionBuilder.ToString();

            // 调用数据库模块修改PROFINET模块
            log.Debug("调用数据库模块修改PROFINET模块");
            JToken refreshModuleParam = new JObject();
            refreshModuleParam["ModuleId"] = id;
            refreshModuleParam["Name"] = name;
            refreshModuleParam["Description"] = description;
            // A failure is only logged, and the sub-module refresh below still runs with the new
            // name.
            ServerClient.CreateRequest("/Refresh/ProfiNet/UpdateModule", refreshModuleParam)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功修改PROFINET模块");
                }).Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功修改PROFINET模块");
                }).Request();

            // 获取ProfiNet子模块刷新参数
            JToken refreshSubModuleParam = new JObject();
            // The module's Id becomes the ParentId for its children. Its newly built name and
            // description, such as "Dev1_M03", are passed on as their Name and Description.
            refreshSubModuleParam["ParentId"] = id;
            refreshSubModuleParam["Name"] = name;
            refreshSubModuleParam["Description"] = description;
            // Both hubs receive the same parameter object, and the system sub-module hub is called
            // first.
            SystemSubModuleHubService.UpdateHubByParentId(refreshSubModuleParam);
            SubModuleHubService.UpdateHubByParentId(refreshSubModuleParam);

            log.Debug("修改完成");
        }
    }
}
