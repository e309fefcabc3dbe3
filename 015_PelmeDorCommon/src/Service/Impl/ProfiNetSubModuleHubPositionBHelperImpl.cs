/*
 * Builds the position resources for a hub from its PhysicalSubSlots value. The configuration
 * module turns that value into a slot list. Each slot becomes one position under ParentId, named
 * after the slot, numbered in list order and added through PositionHelper.AddPosition.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSubModuleHubPositionBHelper", Type = typeof(IProfiNetSubModuleHubPositionBHelper))]
    public class ProfiNetSubModuleHubPositionBHelperImpl : IProfiNetSubModuleHubPositionBHelper
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// PROFINET子模块 - 集线器 - 位置管理 - 添加
        /// </summary>
        [AppResource("ProfiNetSubModuleHubPositionAHelper")]
        public IProfiNetSubModuleHubPositionAHelper PositionHelper;

        /// <summary>
        /// 添加PROFINET子模块位置列表
        /// </summary>
        /// <param name="param">子模块集线器对象</param>
        public void AddPositionList(JToken param)
        {
            log.Debug("添加PROFINET子模块位置列表...");

            string parentId = param.Value<string>("ParentId");
            string physicalSubSlots = param.Value<string>("PhysicalSubSlots");

            // A null or empty PhysicalSubSlots means no request is sent and no positions are
            // created.
            if (!string.IsNullOrEmpty(physicalSubSlots))
            {
                log.Debug("调用配置模块获取PROFINET物理子槽列表");
                JArray slotJArray = null;
                ServerClient
                        .CreateRequest("/Config/Project/GSD/GetSlotList", physicalSubSlots)
                        .Success(slotListObject =>
                        {
                            log.Debug("配置模块成功获取PROFINET物理子槽列表");
                            slotJArray = slotListObject as JArray;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取PROFINET物理子槽列表");
                        })
                        .Request();

                // A failed request, or a reply that is not a JArray, is treated like an empty
                // list.
                if (slotJArray != null && slotJArray.Count > 0)
                {
                    int orderNumber = 0;
                    foreach (JToken slot in slotJArray)
                    {
                        // A slot without a Name yields null, which is passed on as the position
                        // name.
                        string slotName = slot.Value<string>("Name");

                        JToken addParam = new JObject();
                        addParam["ParentId"] = parentId;
                        addParam["Name"] = slotName;
                        // The count is zero-based and starts fresh on each call: three slots named
                        // S1, S2 and S3 get OrderNumber 0, 1 and 2 under the same ParentId.
                        addParam["OrderNumber"] = orderNumber;
                        orderNumber++;

                        PositionHelper.AddPosition(addParam);
                    }
                }
            }

            log.Debug("添加完成");
        }
    }
}
