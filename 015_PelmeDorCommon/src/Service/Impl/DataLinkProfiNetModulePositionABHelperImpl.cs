/*
 * Pre-allocates one module position per physical slot. AddPositionList asks the configuration
 * service to expand the PhysicalSlots string into a slot list. It then passes each slot to the AA
 * helper, which adds the category and sends it to the position service. Each position gets the
 * caller's ParentId, the slot's Name, and an OrderNumber equal to the slot's index in the list.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET模块位置列表AB助手实现类
    /// </summary>
    [AppService(Name = "DataLinkProfiNetModulePositionABHelper", Type = typeof(IDataLinkProfiNetModulePositionABHelper))]
    public class DataLinkProfiNetModulePositionABHelperImpl : IDataLinkProfiNetModulePositionABHelper
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// PROFINET模块位置列表AA助手
        /// </summary>
        [AppResource(name: "DataLinkProfiNetModulePositionAAHelper")]
        public IDataLinkProfiNetModulePositionAAHelper PositionHelper;

        // 接口实现

        public void AddPositionList(JToken param)
        {
            log.Debug($"预分配PROFINET模块位置...");

            string parentId = param.Value<string>("ParentId");        // 插槽标识
            // A missing key gives null here. A null or empty PhysicalSlots ends the method before
            // any request is made.
            string physicalStots = param.Value<string>("PhysicalSlots");     // 物理槽列表字符串

            // 判断物理槽列表是否为空
            if(string.IsNullOrEmpty(physicalStots))
            {
                log.Debug($"添加完成");
                return;
            }

            log.Debug($"调用配置模块获取PROFINET物理槽列表");

            // This stays null if the request fails or the reply is not a JArray. Both cases, like
            // an empty array, end the method without adding any position.
            JArray slotJArray = null;

            // 请求配置模块获取PROFINET物理槽列表
            ServerClient
                .CreateRequest("/Config/Project/GSD/GetSlotList", physicalStots)
                .Success((slotListObject) =>
                {
                    log.Debug($"配置模块成功获取PROFINET物理槽列表");

                    slotJArray = slotListObject as JArray;
                })
                .Error((ex) =>
                {
                    log.Error(ex, $"配置模块未能成功获取PROFINET物理槽列表");
                })
                .Request();

            // 如果没有物理槽列表
            if(slotJArray == null)
            {
                log.Debug($"添加完成");
                return;
            }

            // 物理槽列表大小小于1
            if(slotJArray.Count < 1)
            {
                log.Debug($"添加完成");
                return;
            }

            // 物理槽标号
            int counter = 0;
            // 遍历PROFINET物理槽数组
            foreach(var slotToken in slotJArray)
            {
                // 插槽名称
                string name = slotToken.Value<string>("Name");
                
                // 构建PROFINET模块位置
                JToken param2 = new JObject();
                param2["ParentId"] = parentId;
                param2["Name"] = name;
                // OrderNumber follows array order starting at 0, so three slots get 0, 1 and 2. A
                // slot without a Name is still added, with a null Name.
                param2["OrderNumber"] = counter;
                counter++;

                // 预分配PROFINET模块位置
                PositionHelper.AddPosition(param2);
            }

            log.Debug($"添加完成");
        }
    }
}
