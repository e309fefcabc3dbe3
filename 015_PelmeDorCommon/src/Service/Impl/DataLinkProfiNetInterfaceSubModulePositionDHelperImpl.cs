/*
 * Assigns a data id to a named position under a parent. The A helper looks the position up by
 * name, the B helper creates it with the data id when it is absent, and the C helper fills an
 * existing empty one. A position that already holds a data id is left untouched and only a warning
 * is logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetInterfaceSubModulePositionDHelper", Type = typeof(IDataLinkProfiNetInterfaceSubModulePositionDHelper))]
    public class DataLinkProfiNetInterfaceSubModulePositionDHelperImpl : IDataLinkProfiNetInterfaceSubModulePositionDHelper
    {
        [AppResource("DataLinkProfiNetInterfaceSubModulePositionAHelper")]
        public IDataLinkProfiNetInterfaceSubModulePositionAHelper PositionAHelper;

        [AppResource("DataLinkProfiNetInterfaceSubModulePositionBHelper")]
        public IDataLinkProfiNetInterfaceSubModulePositionBHelper PositionBHelper;

        [AppResource("DataLinkProfiNetInterfaceSubModulePositionCHelper")]
        public IDataLinkProfiNetInterfaceSubModulePositionCHelper PositionCHelper;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// param needs ParentId, PositionName and DataId. Nothing is returned, so callers cannot
        /// tell whether the assignment took place.
        /// </summary>
        public void AllocPosition(JToken param)
        {
            log.Debug("分配PROFINET接口子模块位置...");

            string parentId = param.Value<string>("ParentId");
            string positionName = param.Value<string>("PositionName");
            string dataId = param.Value<string>("DataId");

            JToken posParam = new JObject();
            posParam["ParentId"] = parentId;
            posParam["Name"] = positionName;
            // Lookup is by parent and position name only. The same name under a different parent
            // is a different position.
            JToken positionJToken = PositionAHelper.GetPositionByName(posParam);

            // No position with this name yet, so one is created that already carries the data id.
            if (positionJToken == null)
            {
                JToken positionInsertParam = new JObject();
                positionInsertParam["ParentId"] = parentId;
                positionInsertParam["Name"] = positionName;
                positionInsertParam["DataId"] = dataId;
                PositionBHelper.AddPosition(positionInsertParam);
            }
            else
            {
                string posDataId = positionJToken.Value<string>("DataId");

                // Any non-empty DataId counts as occupied, even when it equals the id being
                // assigned.
                if (!string.IsNullOrEmpty(posDataId))
                {
                    log.Warn("PROFINET接口子模块位置已被占用");
                }
                else
                {
                    // An empty existing position is filled by its Id rather than by name.
                    string posId = positionJToken.Value<string>("Id");

                    JToken pocationDAllocatParam = new JObject();
                    pocationDAllocatParam["PositionId"] = posId;
                    pocationDAllocatParam["DataId"] = dataId;

                    PositionCHelper.AllocPosition(pocationDAllocatParam);
                }
            }

            log.Debug("分配完成");
        }
    }
}
