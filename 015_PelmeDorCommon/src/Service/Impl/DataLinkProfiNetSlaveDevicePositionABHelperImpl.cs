/*
 * Creates a numbered run of positions under one parent. It builds a small JObject for each slot
 * and passes it to the injected PositionAAHelper's AddPosition. The count comes from param's Count
 * and falls back to 2048 when Count is absent or not a plain value.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IDataLinkProfiNetSlaveDevicePositionABHelper), Name = "DataLinkProfiNetSlaveDevicePositionABHelper")]
    public class DataLinkProfiNetSlaveDevicePositionABHelperImpl : IDataLinkProfiNetSlaveDevicePositionABHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The name matches the AA helper's registration, so every slot gets its Category and
        /// Description tagging.
        /// </summary>
        [AppResource("DataLinkProfiNetSlaveDevicePositionAAHelper")]
        public IDataLinkProfiNetSlaveDevicePositionAAHelper PositionHelper;

        public void AddPositionList(JToken param)
        {
            log.Debug("添加PROFINET从站设备位置列表...");
            string parentId = param.Value<string>("ParentId");
            int maxCount = 2048;
            JValue countJValue = param["Count"] as JValue;
            if (countJValue != null)
            {
                // A Count of 0 or less adds nothing because of the check below.
                maxCount = countJValue.Value<int>();
            }
            if (maxCount > 0)
            {
                for (int i = 0; i < maxCount; ++i)
                {
                    // Name is one-based while OrderNumber is zero-based. With Count 3, the
                    // positions are named 1, 2 and 3, with OrderNumber 0, 1 and 2.
                    int orderNumber = i + 1;
                    string orderNumberText = orderNumber.ToString();
                    // A new object for each slot means no slot shares a token with another.
                    var positionJToken = new JObject();
                    positionJToken["ParentId"] = parentId;
                    positionJToken["Name"] = orderNumberText;
                    positionJToken["OrderNumber"] = i;
                    PositionHelper.AddPosition(positionJToken);
                }
            }
            log.Debug("添加完成");
        }
    }
}
