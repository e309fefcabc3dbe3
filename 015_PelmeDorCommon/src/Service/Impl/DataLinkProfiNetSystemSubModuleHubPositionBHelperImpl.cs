/*
 * Adds one position for each sub-slot under a parent. It uses the given slot array, or fetches one
 * from the hardware configuration endpoint by TGSDId when the array is null or empty. Each slot is
 * passed to PositionAHelper with its SubSlotNumber as the name and a running index as the order
 * number.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSystemSubModuleHubPositionBHelper", Type = typeof(IDataLinkProfiNetSystemSubModuleHubPositionBHelper))]
    public class DataLinkProfiNetSystemSubModuleHubPositionBHelperImpl : IDataLinkProfiNetSystemSubModuleHubPositionBHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetSystemSubModuleHubPositionAHelper")]
        public IDataLinkProfiNetSystemSubModuleHubPositionAHelper PositionHelper;

        /// <summary>
        /// addPositionListParam must carry ParentId; TGSDId is read only when slotJArray is null or
        /// empty.
        /// </summary>
        public void AddPositionList(JToken addPositionListParam, JArray slotJArray)
        {
            log.Debug("添加PROFINET系统子模块位置列表...");

            // Get PROFINET sub slot list
            if (slotJArray == null || slotJArray.Count < 1)
            {
                string tgsdId = addPositionListParam.Value<string>("TGSDId");

                log.Debug("调用硬件配置模块获取PROFINT系统子模块插槽列表");
                // On success the fetched result replaces slotJArray, and a non-JArray result
                // becomes null through "as". On error the array keeps its null or empty value, and
                // no positions are added.
                ServerClient.CreateRequest("/Hardware/ProfiNet/Sub/GetSlotList", tgsdId)
                    .Success(slotListObject =>
                    {
                        log.Debug("硬件配置模块成功获取PROFINT系统子模块插槽列表");
                        slotJArray = slotListObject as JArray;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "硬件配置模块未能成功获取PROFINT系统子模块插槽列表");
                    })
                    .Request();
            }

            // Add position
            if (slotJArray != null && slotJArray.Count > 0)
            {
                string parentId = addPositionListParam.Value<string>("ParentId");

                // OrderNumber follows array order starting at 0, e.g. three slots get 0, 1 and 2
                // whatever their SubSlotNumber values are.
                int orderNumber = 0;
                foreach (JToken slotJToken in slotJArray)
                {
                    // A missing SubSlotNumber gives the position a null Name.
                    string name = slotJToken.Value<string>("SubSlotNumber");

                    JToken addPositionParam = new JObject();
                    addPositionParam["ParentId"] = parentId;
                    addPositionParam["Name"] = name;
                    addPositionParam["OrderNumber"] = orderNumber;
                    orderNumber++;
                    PositionHelper.AddPosition(addPositionParam);
                }
            }

            log.Debug("添加完成");
        }
    }
}
