/*
 * Renames one virtual port submodule from a base name and description plus its port slot position.
 * UpdateModule asks PositionHelper for the slot under the "ProfiNetSubSlot" category. It appends
 * "_VPSM" and the position to the name and a "Virtual Port Sub Module(...)" part to the
 * description, then sends both through ServerClient. Unlike the physical submodule path, it pads
 * nothing and refreshes no hub afterwards.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 数据链路层PROFINET虚拟端口子模块刷新A服务
    /// </summary>
    [AppService(Name = "DataLinkProfiNetVirtualPortSubModuleRefreshAService", Type = typeof(IDataLinkProfiNetVirtualPortSubModuleRefreshAService))]
    public class DataLinkProfiNetVirtualPortSubModuleRefreshAServiceImpl : IDataLinkProfiNetVirtualPortSubModuleRefreshAService
    {
        /// <summary>
        /// Injected request client that carries the update to
        /// "/Refresh/ProfiNet/Port/Sub/UpdateModule".
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 模块位置助手
        /// </summary>
        [AppResource("DataLinkProfiNetPortSubModuleRefreshPositionHelper")]
        public IDataLinkProfiNetPortSubModuleRefreshPositionHelper PositionHelper;

        /// <summary>
        /// 修改模块
        /// </summary>
        /// <param name="updateModuleParam">{ParentId, Name, Description}</param>
        /// <param name="moduleJToken">{Id}</param>
        public void UpdateModule(JToken updateModuleParam, JToken moduleJToken)
        {
            log.Debug("修改PROFINET虚拟端口子模块...");
            string parentId = updateModuleParam.Value<string>("ParentId");
            string name = updateModuleParam.Value<string>("Name");
            string description = updateModuleParam.Value<string>("Description");
            string moduleId = moduleJToken.Value<string>("Id");
            log.Debug("获取PROFINET端口子模块的位置");
            // The position request carries ParentId and DataId.
            JToken positionParam = new JObject();
            positionParam["ParentId"] = parentId;
            positionParam["DataId"] = moduleId;
            // A null result means no slot is known, and the method returns before any name is
            // built or sent.
            JToken positionJToken = PositionHelper.
                GetPosition(positionParam);
            if (positionJToken == null)
            {
                log.Error("无法获取PROFINET端口子模块的位置");
                return;
            }

            // The position is used as returned, with no zero padding.
            string position = positionJToken.Value<string>("Name");
            var nameSB = new StringBuilder(name);
            nameSB.Append("_VPSM");
            nameSB.Append(position);
            // Example: base name "Dev" and position "1" give "Dev_VPSM1"; position "12" gives
            // "Dev_VPSM12".
            string newName = nameSB.ToString();
            var descriptionSB = new StringBuilder(description);
            descriptionSB.Append(" Virtual Port Sub Module(");
            descriptionSB.Append(position);
            descriptionSB.Append(")");
            // Example: base description "Drive" and position "1" give "Drive Virtual Port Sub
            // Module(1)".
            string newDescription = descriptionSB.ToString();
            log.Debug("调用数据库模块修改PROFINET虚拟端口子模块");
            JToken updateParam = new JObject();
            updateParam["ModuleId"] = moduleId;
            updateParam["Name"] = newName;
            updateParam["Description"] = newDescription;
            // A failed update is only logged, and the method still reaches its final log line.
            ServerClient.
                CreateRequest("/Refresh/ProfiNet/Port/Sub/UpdateModule", updateParam).
                Success((object _) =>
                {
                    log.Debug("数据库模块成功修改PROFINET虚拟端口子模块");
                }).
                Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功修改PROFINET虚拟端口子模块");
                }).
                Request();
            log.Debug("修改完成");
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
