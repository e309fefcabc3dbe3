/*
 * Links a data id to a position slot under a parent. If no PositionId is given, it resolves the
 * position by name through PositionAHelper; otherwise it resolves it by id through
 * PositionBHelper. It then passes the position's own Id and the DataId to
 * PositionCHelper.AllocPosition. An unresolved position is logged as an error. A position that
 * already holds a DataId is left untouched with a warning, so an existing assignment is not
 * overwritten.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetPhysicalPortSubModulePositionDHelper", Type = typeof(IDataLinkProfiNetPhysicalPortSubModulePositionDHelper))]
    public class DataLinkProfiNetPhysicalPortSubModulePositionDHelperImpl : IDataLinkProfiNetPhysicalPortSubModulePositionDHelper
    {
        [AppResource("DataLinkProfiNetPhysicalPortSubModulePositionAHelper")]
        public IDataLinkProfiNetPhysicalPortSubModulePositionAHelper PositionAHelper;

        [AppResource("DataLinkProfiNetPhysicalPortSubModulePositionBHelper")]
        public IDataLinkProfiNetPhysicalPortSubModulePositionBHelper PositionBHelper;

        [AppResource("DataLinkProfiNetPhysicalPortSubModulePositionCHelper")]
        public IDataLinkProfiNetPhysicalPortSubModulePositionCHelper PositionCHelper;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void AllocPosition(JToken param)
        {
            log.Debug("分配PROFINET物理端口子模块位置...");

            string parentId = param.Value<string>("ParentId");
            string positionId = param.Value<string>("PositionId");
            string positionName = param.Value<string>("PositionName");
            string dataId = param.Value<string>("DataId");

            JToken positionJToken = null;
            string oldDataId;

            // An empty or missing PositionId falls back to a name lookup scoped by ParentId. A
            // non-empty PositionId is used directly, and ParentId is then not consulted at all.
            if (string.IsNullOrEmpty(positionId))
            {
                JToken p = new JObject();
                {
                    p["ParentId"] = parentId;
                    p["Name"] = positionName;
                    positionJToken = PositionAHelper.GetPositionByName(p);
                }
            }
            else
            {
                positionJToken = PositionBHelper.GetPosition(positionId);
            }

            if (positionJToken == null)
            {
                log.Error("无法获取PROFINET物理端口子模块位置");
            }
            else
            {
                oldDataId = positionJToken.Value<string>("DataId");
                // Any non-empty DataId counts as occupied, even when it equals the id being
                // assigned.
                if (!string.IsNullOrEmpty(oldDataId))
                {
                    log.Warn("PROFINET物理端口子模块位置已被占用");
                }
                else
                {
                    // Taking Id from the found position matters on the name path, where positionId
                    // was still empty until this point.
                    positionId = positionJToken.Value<string>("Id");

                    {
                        JToken p = new JObject();
                        p["PositionId"] = positionId;
                        p["DataId"] = dataId;
                        PositionCHelper.AllocPosition(p);
                    }
                }
            }

            log.Debug("分配完成");
        }
    }
}
