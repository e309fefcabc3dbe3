/*
 * Links a data record to a position under a given parent. The position is found by PositionId when
 * one is given, otherwise by PositionName within ParentId. If no position is found an error is
 * logged; if it already holds a DataId a warning is logged. Only a free position is allocated to
 * the given DataId, through the third helper.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetModulePositionBDHelper", Type = typeof(IDataLinkProfiNetModulePositionBDHelper))]
    public class DataLinkProfiNetModulePositionBDHelperImpl : IDataLinkProfiNetModulePositionBDHelper
    {
        [AppResource(Name = "DataLinkProfiNetModulePositionBAHelper")]
        public IDataLinkProfiNetModulePositionBAHelper PositionAHelper;
        [AppResource(Name = "DataLinkProfiNetModulePositionBBHelper")]
        public IDataLinkProfiNetModulePositionBBHelper PositionBHelper;
        [AppResource(Name = "DataLinkProfiNetModulePositionBCHelper")]
        public IDataLinkProfiNetModulePositionBCHelper PositionCHelper;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void AllocPosition(JToken param)
        {
            log.Debug("分配PROFINET子模块位置...");

            //获取模块
            string parentId = param.Value<string>("ParentId");
            string positionId = param.Value<string>("PositionId");
            string positionName = param.Value<string>("PositionName");
            string dataId = param.Value<string>("DataId");
            JToken positionJToken = null;
            // Null and empty ids both fall back to the name lookup, so a caller that has only a
            // position name still gets a position.
            if (string.IsNullOrEmpty(positionId))
            {
                JToken getPositionByNameParam = new JObject();
                getPositionByNameParam["ParentId"] = parentId;
                getPositionByNameParam["Name"] = positionName;
                positionJToken = PositionAHelper.GetPositionByName(getPositionByNameParam);
            }
            else
            {
                positionJToken = PositionBHelper.GetPosition(positionId);
            }
            if (positionJToken == null)
            {
                log.Error("无法获取PROFINET子模块位置");
            }
            else
            {
                //分配位置
                string otherDataId = positionJToken.Value<string>("DataId");
                // A non-empty DataId means another record already holds this position. The
                // position is left as it is rather than being reassigned.
                if (!string.IsNullOrEmpty(otherDataId))
                {
                    log.Warn("PROFINET子模块位置已被占用");
                }
                else
                {
                    // The id is read again from the found record because, in the by-name case,
                    // positionId was empty.
                    positionId = positionJToken.Value<string>("Id");
                    JToken allocParam = new JObject();
                    allocParam["PositionId"] = positionId;
                    allocParam["DataId"] = dataId;
                    PositionCHelper.AllocPosition(allocParam);
                }
            }

            log.Debug("分配完成");
        }
    }
}
