/*
 * Allocates a position to a data id, choosing the position either by id or by parent and name.
 * When PositionId is empty, it looks the position up through PositionAHelper with ParentId and
 * Name; otherwise it uses PositionBHelper with the id. The position must exist and carry no DataId
 * yet. Only then are its Id and the new DataId passed to PositionCHelper's AllocPosition.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IDataLinkProfiNetSlaveDevicePositionBDHelper), Name = "DataLinkProfiNetSlaveDevicePositionBDHelper")]
    public class DataLinkProfiNetSlaveDevicePositionBDHelperImpl : IDataLinkProfiNetSlaveDevicePositionBDHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkProfiNetSlaveDevicePositionBAHelper")]
        public IDataLinkProfiNetSlaveDevicePositionBAHelper PositionAHelper;

        [AppResource("DataLinkProfiNetSlaveDevicePositionBBHelper")]
        public IDataLinkProfiNetSlaveDevicePositionBBHelper PositionBHelper;

        [AppResource("DataLinkProfiNetSlaveDevicePositionBCHelper")]
        public IDataLinkProfiNetSlaveDevicePositionBCHelper PositionCHelper;

        public void AllocPosition(JToken param)
        {
            log.Debug("分配PROFINET从站设备位置...");
            // Missing keys read as null. ParentId and PositionName only matter on the by-name
            // path.
            string parentId = param.Value<string>("ParentId");
            string positionId = param.Value<string>("PositionId");
            string positionName = param.Value<string>("PositionName");
            string dataId = param.Value<string>("DataId");
            JToken positionJToken = null;
            // PositionId wins when present: if it is set, ParentId and PositionName are ignored.
            if (string.IsNullOrEmpty(positionId))
            {
                var positionKeyJToken = new JObject();
                positionKeyJToken["ParentId"] = parentId;
                positionKeyJToken["Name"] = positionName;
                positionJToken = PositionAHelper.GetPositionByName(positionKeyJToken);
            }
            else
            {
                // The raw id string is sent unchanged to the by-id lookup.
                positionJToken = PositionBHelper.GetPosition(positionId);
            }
            do
            {
                // A failed lookup of either kind ends the allocation without calling the
                // allocator.
                if (positionJToken == null)
                {
                    log.Error("无法获取PROFINET从站设备位置");
                    break;
                }

                // An existing DataId means the slot is taken. This is logged as a warning and the
                // slot is left untouched, so a second device never overwrites the first.
                string oldDataId = positionJToken.Value<string>("DataId");
                if (!string.IsNullOrEmpty(oldDataId))
                {
                    log.Warn("PROFINET从站设备位置已被占用");
                    break;
                }

                // The Id is re-read from the fetched record, so the by-name path, which started
                // without an id, gets one here.
                positionId = positionJToken.Value<string>("Id");
                var allocParam = new JObject();
                allocParam["PositionId"] = positionId;
                allocParam["DataId"] = dataId;
                // The BC helper renames PositionId to ResourceId before sending, so the key name
                // used here must stay PositionId.
                PositionCHelper.AllocPosition(allocParam);
            } while (false);
            log.Debug("分配完成");
        }
    }
}
