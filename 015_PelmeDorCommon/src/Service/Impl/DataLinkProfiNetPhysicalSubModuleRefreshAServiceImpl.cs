/*
 * Renames one physical PROFINET submodule from a base name and description plus its slot position,
 * then passes the new name down to the hub beneath it. UpdateModule asks PositionHelper for the
 * slot. It builds the name from the base name, a suffix from CALVOMEXNameHelper (or "_SM") and a
 * two-digit position, and sends the update through ServerClient. It then calls GroupHubService
 * with the module id as the parent. Only a missing position stops it early; the update's Error
 * callback only logs, so the hub refresh still runs after a failed update.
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
    /// 数据链路层PROFINET物理子模块刷新A服务
    /// </summary>
    [AppService(Name = "DataLinkProfiNetPhysicalSubModuleRefreshAService", Type = typeof(IDataLinkProfiNetPhysicalSubModuleRefreshAService))]
    public class DataLinkProfiNetPhysicalSubModuleRefreshAServiceImpl : IDataLinkProfiNetPhysicalSubModuleRefreshAService
    {
        /// <summary>
        /// Injected request client that carries the update to "/Refresh/ProfiNet/Sub/UpdateModule".
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 模块位置助手
        /// </summary>
        [AppResource("DataLinkProfiNetSubModuleRefreshPositionHelper")]
        public IDataLinkProfiNetSubModuleRefreshPositionHelper PositionHelper;
        /// <summary>
        /// 变量组集线器服务
        /// </summary>
        [AppResource("DataLinkProfiNetVariableGroupHubRefreshService")]
        public IDataLinkProfiNetVariableGroupHubRefreshService GroupHubService;
        /// <summary>
        /// 子模块转换变量模块名称助手
        /// </summary>
        [AppResource("DataLinkProfiNetSubModuleCALVOMEXNameHelper")]
        public IDataLinkProfiNetSubModuleCALVOMEXNameHelper CALVOMEXNameHelper;

        /// <summary>
        /// 修改模块
        /// </summary>
        /// <param name="updateModuleParam">{ParentId, Name, Description}</param>
        /// <param name="moduleJToken">{Id, TGSDId}</param>
        public void UpdateModule(JToken updateModuleParam, JToken moduleJToken)
        {
            log.Debug("修改PROFINET物理子模块...");
            string parentId = updateModuleParam.Value<string>("ParentId");
            string name = updateModuleParam.Value<string>("Name");
            string description = updateModuleParam.Value<string>("Description");
            string moduleId = moduleJToken.Value<string>("Id");
            string tgsdId = moduleJToken.Value<string>("TGSDId");
            log.Debug("获取PROFINET物理子模块的位置");
            JToken positionParam = new JObject();
            positionParam["ParentId"] = parentId;
            positionParam["DataId"] = moduleId;
            // The lookup gets ParentId and DataId; a null result means no slot is known, and the
            // method returns before any name is built or sent.
            JToken positionJToken = PositionHelper.
                GetPosition(positionParam);
            if (positionJToken == null)
            {
                log.Error("无法获取PROFINET物理子模块的位置");
                return;
            }

            string position = positionJToken.Value<string>("Name");
            // Only the name uses the padded value; the description below keeps the raw position.
            string originalPosition = position;
            int count = position.Length;
            // Positions shorter than two characters are left-padded with '0': "3" becomes "03",
            // while "12" or "123" pass through unchanged.
            if (count < 2)
            { 
                originalPosition = position.PadLeft(2, '0');
            }
            // The suffix is chosen by the module's TGSDId; a null or empty answer falls back to
            // the fixed "_SM" suffix.
            string calvomexName = CALVOMEXNameHelper.GetName(tgsdId);
            var nameSB = new StringBuilder(name);
            if (string.IsNullOrEmpty(calvomexName))
            {
                nameSB.Append("_SM");
            }
            else
            {
                nameSB.Append(calvomexName);
            }            
            // Example: base name "Dev", no helper suffix and position "3" give "Dev_SM03".
            nameSB.Append(originalPosition);
            string newName = nameSB.ToString();
            var descriptionSB = new StringBuilder(description);
            descriptionSB.Append(" Sub Module(");
            descriptionSB.Append(position);
            descriptionSB.Append(")");
            // Example: base description "Drive" with position "3" gives "Drive Sub Module(3)",
            // unpadded.
            string newDescription = descriptionSB.ToString();
            log.Debug("调用数据库模块修改PROFINET物理子模块");
            JToken updateParam = new JObject();
            updateParam["ModuleId"] = moduleId;
            updateParam["Name"] = newName;
            updateParam["Description"] = newDescription;
            // A failed update is only logged; the hub refresh below still runs with the new name.
            ServerClient.
                CreateRequest("/Refresh/ProfiNet/Sub/UpdateModule", updateParam).
                Success((object _) =>
                {
                    log.Debug("数据库模块成功修改PROFINET物理子模块");
                }).
                Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功修改PROFINET物理子模块");
                }).
                Request();
            // The module id becomes the ParentId, so the hub whose parent is this submodule gets
            // the same new name and description.
            JToken refreshParam = new JObject();
            refreshParam["ParentId"] = moduleId;
            refreshParam["Name"] = newName;
            refreshParam["Description"] = newDescription;
            GroupHubService.
                UpdateHubByParentId(refreshParam);
            log.Debug("修改完成");
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
