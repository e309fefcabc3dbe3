
/*
 * Binds a physical submodule's slot to a data id. The slot record is found either by id or by name
 * under a parent. A slot that already carries a data id is left alone; otherwise the slot id and
 * data id go to the allocating helper. Failures are only logged, and nothing is returned in any
 * case.
 */
namespace PelmeDor.Common.Service.Impl
{
    //------------------------------------------------
    //数据链位置助手 - PROFINET物理子模块的位置
    //------------------------------------------------
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;

    [AppService(Name = "DataLinkProfiNetPhysicalSubModulePositionDHelper", Type = typeof(IDataLinkProfiNetPhysicalSubModulePositionDHelper))]
    public class DataLinkProfiNetPhysicalSubModulePositionDHelperImpl : IDataLinkProfiNetPhysicalSubModulePositionDHelper
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkProfiNetPhysicalSubModulePositionAHelper")]
        public IDataLinkProfiNetPhysicalSubModulePositionAHelper PositionAHelper;

        [AppResource("DataLinkProfiNetPhysicalSubModulePositionBHelper")]
        public IDataLinkProfiNetPhysicalSubModulePositionBHelper PositionBHelper;

        [AppResource("DataLinkProfiNetPhysicalSubModulePositionCHelper")]
        public IDataLinkProfiNetPhysicalSubModulePositionCHelper PositionCHelper;

        /// <summary>
        /// param needs DataId plus either PositionId, or ParentId with PositionName. A non-empty
        /// PositionId takes precedence, and the name is then ignored.
        /// </summary>
        public void AllocPosition(JToken param)
        {
            log.Debug("分配PROFINET物理子模块位置...");

            string parentId = param.Value<string>("ParentId");

            //可能是以下参数之一
            string positionId = param.Value<string>("PositionId");
            string positionName = param.Value<string>("PositionName");

            string dataId = param.Value<string>("DataId");

            JToken posJToken = null;

            if (string.IsNullOrEmpty(positionId))
            {
                JToken arg1JToken = new JObject();
                arg1JToken["ParentId"] = parentId;
                arg1JToken["Name"] = positionName;

                posJToken = this.PositionAHelper.GetPositionByName(arg1JToken);
            }
            else
            {
                posJToken = this.PositionBHelper.GetPosition(positionId);
            }

            if (posJToken == null)
            {
                log.Error("无法获取PROFINET物理子模块位置");
                goto _ending;
            }

            string posDataId = posJToken.Value<string>("DataId");

            // A slot whose DataId is already set belongs to some module, so it is not reassigned;
            // only a warning is logged.
            if (!string.IsNullOrEmpty(posDataId))
            {
                log.Warn("PROFINET物理子模块位置已被占用");
                goto _ending;
            }

            // The id is re-read from the found record, so a slot found by name is also allocated
            // by its id.
            positionId = posJToken.Value<string>("Id");

            JToken arg2JToken = new JObject();
            arg2JToken["PositionId"] = positionId;
            arg2JToken["DataId"] = dataId;

            this.PositionCHelper.AllocPosition(arg2JToken);

            //end

            _ending:

            log.Debug("分配完成");
        }

    }
}
