/*
 * Gives a data item the named virtual sub-module position under a parent. The position is looked
 * up by ParentId and name through PositionAHelper. When none is found, PositionBHelper creates it
 * with the DataId already set. When a free one exists, PositionCHelper allocates it. A position
 * that already holds data is left untouched, and an error is logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetVirtualSubModulePositionDHelper", Type = typeof(IDataLinkProfiNetVirtualSubModulePositionDHelper))]
    public class DataLinkProfiNetVirtualSubModulePositionDHelperImpl : IDataLinkProfiNetVirtualSubModulePositionDHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkProfiNetVirtualSubModulePositionAHelper")]
        public IDataLinkProfiNetVirtualSubModulePositionAHelper PositionAHelper;

        [AppResource("DataLinkProfiNetVirtualSubModulePositionBHelper")]
        public IDataLinkProfiNetVirtualSubModulePositionBHelper PositionBHelper;

        [AppResource("DataLinkProfiNetVirtualSubModulePositionCHelper")]
        public IDataLinkProfiNetVirtualSubModulePositionCHelper PositionCHelper;

        public void AllocPosition(JToken param)
        {
            log.Debug("分配PROFINET虚拟子模块位置...");

            // param must carry ParentId, PositionName and DataId.
            string parentId = param.Value<string>("ParentId");
            string positionName = param.Value<string>("PositionName");
            string dataId = param.Value<string>("DataId");

            JToken position = null;
            JToken getPositionByNameParam = new JObject();
            getPositionByNameParam["ParentId"] = parentId;
            getPositionByNameParam["Name"] = positionName;
            position = PositionAHelper.GetPositionByName(getPositionByNameParam);

            // A null lookup result leads to a new position that already carries DataId, so no
            // separate allocation follows.
            if (position == null)
            {
                JToken addPositionParam = new JObject();
                addPositionParam["ParentId"] = parentId;
                addPositionParam["Name"] = positionName;
                addPositionParam["DataId"] = dataId;
                PositionBHelper.AddPosition(addPositionParam);
            }
            else
            {
                string oldDataId = position.Value<string>("DataId");
                // Any non-empty DataId counts as occupied, even one equal to the requested dataId,
                // so allocating the same data twice also ends here.
                if (!string.IsNullOrEmpty(oldDataId))
                {
                    log.Error("该PROFINET虚拟子模块位置已被占用");
                    goto EndAlloc;
                }

                // The position's Id is sent as PositionId, which PositionCHelper forwards as
                // ResourceId.
                string positionId = position.Value<string>("Id");
                JToken allocPositionParam = new JObject();
                allocPositionParam["PositionId"] = positionId;
                allocPositionParam["DataId"] = dataId;
                PositionCHelper.AllocPosition(allocPositionParam);
            }

        EndAlloc:
            log.Debug("分配完成");
        }
    }
}
