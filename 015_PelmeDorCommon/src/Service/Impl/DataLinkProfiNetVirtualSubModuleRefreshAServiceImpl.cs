/*
 * Recomputes a virtual sub-module's name and description from its position and pushes both to the
 * server and to the variable group hubs under it. UpdateModule looks up the sub-module's position
 * under the given parent and builds the name and a description of the form given text plus "
 * Virtual Sub Module(position)". It sends both to the refresh endpoint by module id, then asks the
 * group hub service to update the hubs whose parent is this sub-module. A missing position ends
 * the method before anything is changed.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 刷新PROFINET虚拟子模块服务A服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetVirtualSubModuleRefreshAService",
        Type = typeof(IDataLinkProfiNetVirtualSubModuleRefreshAService))]
    public class
        DataLinkProfiNetVirtualSubModuleRefreshAServiceImpl : IDataLinkProfiNetVirtualSubModuleRefreshAService
    {
        //a logger
        private static ILogger log = LogManager.GetCurrentClassLogger();

        //a server client
        [AppResource] public IEventServerClient ServerClient;

        //a position helper
        [AppResource("DataLinkProfiNetSubModuleRefreshPositionHelper")]
        public IDataLinkProfiNetSubModuleRefreshPositionHelper PositionHelper;

        //an group hub service
        [AppResource("DataLinkProfiNetVariableGroupHubRefreshService")]
        public IDataLinkProfiNetVariableGroupHubRefreshService GroupHubService;

        //a CALVOMEX name helper
        [AppResource("DataLinkProfiNetSubModuleCALVOMEXNameHelper")]
        public IDataLinkProfiNetSubModuleCALVOMEXNameHelper CALVOMEXNameHelper;

        /// <summary>
        /// 修改PROFINET虚拟子模块自己及其底下的组集线器
        /// </summary>
        /// <param name="updateModuleParam">修改子模块参数，参见
        /// <see cref="IDataLinkProfiNetPhysicalSubModuleRefreshAService.UpdateModule"/></param>
        /// <param name="moduleJToken"></param>
        /// <see cref="ProfiNetSubModule"/>
        public void UpdateModule(JToken updateModuleParam, JToken moduleJToken)
        {
            // Builds the sub-module name as the given name, then the CALVOMEX name or "_VSM" when the
            // helper returns none, then the position padded to two digits; for name "AB" and
            // position "3" with no CALVOMEX name this gives "AB_VSM03".
            log.Debug("修改PROFINET虚拟子模块...");
            // ParentId is the parent under which the position is looked up; Name and Description
            // are the bases for the new texts.
            var parentId = updateModuleParam.Value<string>("ParentId");
            var name = updateModuleParam.Value<string>("Name");
            var description = updateModuleParam.Value<string>("Description");

            // The module's Id keys the position lookup, the update request and the group hub
            // update; TGSDId selects the CALVOMEX name.
            var dataId = moduleJToken.Value<string>("Id");
            var tgsdId = moduleJToken.Value<string>("TGSDId");

            //获取物理子模块的位置
            log.Debug("获取PROFINET物理子模块的位置");
            JToken positionParam = new JObject();
            positionParam["ParentId"] = parentId;
            positionParam["DataId"] = dataId;
            // The position is found by the ParentId/DataId pair, and a null result stops the
            // method before any update.
            JToken positionJToken = PositionHelper.GetPosition(positionParam);
            if (positionJToken == null)
            {
                log.Error("无法获取PROFINET物理子模块的位置");
                log.Debug("修改完成");
                return;
            }
            var positionName = positionJToken.Value<string>("Name");
            // Same two-digit padding as device names: "3" becomes "03", "12" is kept; the unpadded
            // name is used in the description.
            var t = positionName;
            var len = positionName.Length;
            if (len < 2)
            {
                t = positionName.PadLeft(2, '0');
            }

            var calvomexName = CALVOMEXNameHelper.GetName(tgsdId);

            StringBuilder tNameBuilder = new StringBuilder(name);
            // A non-empty CALVOMEX name is appended with no separator, so name "AB", helper result
            // "_X" and position "3" give "AB_X03".
            if (string.IsNullOrEmpty(calvomexName))
            {
                tNameBuilder.Append("_VSM");
            }
            else
            {
                tNameBuilder.Append(calvomexName);
            }

            tNameBuilder.Append(t);
            var tName = tNameBuilder.ToString();

            // Description "Dev" and position "3" give "Dev Virtual Sub Module(3)"; a null
            // description starts the builder empty, giving " Virtual Sub Module(3)".
            StringBuilder tDescriptionBuilder = new StringBuilder(description);
            tDescriptionBuilder.Append(" Virtual Sub Module(");
            tDescriptionBuilder.Append(positionName);
            tDescriptionBuilder.Append(")");
            var tDescription = tDescriptionBuilder.ToString();

            //修改虚拟子模块
            log.Debug("调用数据库模块修改PROFINET虚拟子模块");
            // The module is addressed by ModuleId; a failed request is only logged, and the group
            // hubs are still updated.
            JToken tParam = new JObject();
            tParam["ModuleId"] = dataId;
            tParam["Name"] = tName;
            tParam["Description"] = tDescription;
            ServerClient.
                CreateRequest("/Refresh/ProfiNet/Sub/UpdateModule", tParam).
                Success(_ => { log.Debug("数据库模块成功修改PROFINET虚拟子模块"); }).
                Error(ex => { log.Error(ex, "数据库模块未能成功修改PROFINET虚拟子模块"); }).
                Request();

            // Group hubs are selected by the sub-module's id as their ParentId and receive the
            // same name and description as the sub-module.
            JToken groupHubParam = new JObject();
            groupHubParam["ParentId"] = dataId;
            groupHubParam["Name"] = tName;
            groupHubParam["Description"] = tDescription;

            //修改集线器
            GroupHubService.UpdateHubByParentId(groupHubParam);
            log.Debug("修改完成");
        }
    }
}
