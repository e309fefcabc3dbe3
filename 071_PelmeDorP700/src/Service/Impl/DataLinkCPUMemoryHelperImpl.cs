/*
 * Sets up the positions and memory layout of a controller device through bus requests, all keyed
 * by the DeviceId in the input token. AllocMemory first adds 100 slave positions and 3 DP template
 * positions. It then builds memory for the channel I/Q, ModBus M3 and DP I/Q areas. Each area
 * creates one parent group, then for every slot adds a pointer under the device and appends a
 * child group that links that pointer to the parent group. Later requests use ids captured in
 * earlier Success callbacks, so the steps must keep their order.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using System;
using NLog;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(Name = "DataLinkCPUMemoryHelper", Type = typeof(IDataLinkCPUMemoryHelper))]
    public class DataLinkCPUMemoryHelperImpl : IDataLinkCPUMemoryHelper
    {        
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// All bus requests in this class go through this field, so it must be set before
        /// AllocMemory is called.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        
        /// <summary>
        /// Each step reads DeviceId from param itself, so param only needs that field. The position
        /// lists come first, followed by the three memory areas. Inside each area, the group ids
        /// captured earlier feed the later AppendGroup calls.
        /// </summary>
        public void AllocMemory(JToken param)
        {
            log.Debug("分配控制器设备内存...");

            AddSlavePositionList(param);
            AddDPConfigPositionList(param);
            AllocIOSlaveMemory(param);
            AllocModBusSlaveMemory(param);
            AllocDPSlaveMemory(param);
                        
            log.Debug("分配完成");
        }

        /// <summary>
        /// Creates 100 slave positions under the device, named "0" to "99", with OrderNumber equal
        /// to the loop index. For example, slot 7 gets Name "7" and OrderNumber 7.
        /// </summary>
        private void AddSlavePositionList(JToken param) 
        {
            string deviceId = param.Value<string>("DeviceId");

            log.Debug("添加从站位置列表");
            for (int i = 0; i < 100; i++) 
            {
                var addParam = new JObject();
                addParam["ParentId"] = deviceId;
                addParam["Name"] = i.ToString();
                addParam["Category"] = "Slave";
                addParam["OrderNumber"] = i;
                addParam["Description"] = "从站位置";
                // The Error handler throws with the bus exception as its inner exception. Nothing
                // here removes positions that were already added, so a failure part way through
                // leaves the earlier slots in place.
                ServerClient.CreateRequest("/Position/AddResource", addParam)
                    .Success(_ => { log.Debug("成功添加从站位置"); })
                    .Error(ex => { throw new Exception("无法添加从站位置", ex); })
                    .Request();
            }
        }

        /// <summary>
        /// Creates three DP configuration template positions under the device: CONFIG_0, CONFIG_1
        /// and CONFIG_2, with OrderNumber 0 to 2. They differ from the slave positions only in name
        /// prefix, category, description and count.
        /// </summary>
        private void AddDPConfigPositionList(JToken param)
        {
            string deviceId = param.Value<string>("DeviceId");

            log.Debug("添加DP配置模板位置列表");
            for (int i = 0; i < 3; i++)
            {
                var addParam = new JObject();
                addParam["ParentId"] = deviceId;
                addParam["Name"] = "CONFIG_" + i.ToString();
                addParam["Category"] = "DP";
                addParam["OrderNumber"] = i;
                addParam["Description"] = "DP配置模板位置";
                ServerClient.CreateRequest("/Position/AddResource", addParam)
                    .Success(_ => { log.Debug("成功添加从站位置"); })
                    .Error(ex => { throw new Exception("无法添加DP配置模板位置", ex); })
                    .Request();
            }
        }

        private void AllocIOSlaveMemory(JToken param) 
        {
            string deviceId = param.Value<string>("DeviceId");

            log.Debug("添加通道输入内存分组");
            string channelIMBlockId = null;
            var addChannelIMBlockParam = new JObject();
            addChannelIMBlockParam["DataId"] = deviceId;
            addChannelIMBlockParam["StorageArea"] = "I";
            addChannelIMBlockParam["Category"] = "Channel";
            // 32640 equals the total the matching loop below appends: 16 children of 2040 each.
            // The Q group uses the same value.
            addChannelIMBlockParam["Size"] = 32640UL;
            addChannelIMBlockParam["Description"] = "控制器设备通道输入内存分组";
            ServerClient.CreateRequest("/TMMM/CreateGroup", addChannelIMBlockParam)
                .Success(iMBlockIdObject =>
                {
                    log.Debug("成功添加通道输入内存分组");
                    // The id is accepted only as a string. Any other reply type leaves
                    // channelIMBlockId null, and the AppendGroup calls below would then send a
                    // null ParentId.
                    channelIMBlockId = iMBlockIdObject as string;
                })
                .Error(ex => { throw new Exception("无法添加通道输入内存分组", ex); })
                .Request();

            log.Debug("添加通道输出内存分组");
            string channelQMBlockId = null;
            var addChannelQMBlockParam = new JObject();
            addChannelQMBlockParam["DataId"] = deviceId;
            addChannelQMBlockParam["StorageArea"] = "Q";
            addChannelQMBlockParam["Category"] = "Channel";
            addChannelQMBlockParam["Size"] = 32640UL;
            addChannelQMBlockParam["Description"] = "控制器设备通道输出内存分组";
            ServerClient.CreateRequest("/TMMM/CreateGroup", addChannelQMBlockParam)
                .Success(qMBlockIdObject =>
                {
                    log.Debug("成功添加通道输出内存分组");
                    channelQMBlockId = qMBlockIdObject as string;
                })
                .Error(ex => { throw new Exception("无法添加通道输出内存分组", ex); })
                .Request();

            log.Debug("添加通道控制器从站输入内存分组指针列表");
            // Runs once for each slot 0 to 15. The pointer is created before the append because
            // the append uses the pointer id as its DataId. iPointerId is declared inside the
            // loop, so each pass starts from null rather than from the previous slot's id.
            for (int i = 0; i < 16; i++) 
            {
                string iPointerId = null;
                var addChannelIPointerParam = new JObject();
                addChannelIPointerParam["ParentId"] = deviceId;
                addChannelIPointerParam["StorageArea"] = "I";
                addChannelIPointerParam["PointerType"] = "Slave";
                addChannelIPointerParam["OrderNumber"] = i;
                addChannelIPointerParam["Description"] = "通道控制器从站输入内存分组";
                ServerClient.CreateRequest("/TMMM/AddPointer", addChannelIPointerParam)
                    .Success(iPointerIdObject =>
                    {
                        log.Debug("成功添加通道控制器从站输入内存分组指针");
                        iPointerId = iPointerIdObject as string;
                    })
                    .Error(ex => { throw new Exception("无法添加通道控制器从站输入内存分组指针", ex); })
                    .Request();

                var appendChannelIParam = new JObject();
                appendChannelIParam["ParentId"] = channelIMBlockId;
                appendChannelIParam["DataId"] = iPointerId;
                appendChannelIParam["StorageArea"] = "I";
                appendChannelIParam["Category"] = "Slave";
                appendChannelIParam["Size"] = 2040UL;
                appendChannelIParam["Description"] = "通道控制器从站输入内存分组";
                ServerClient.CreateRequest("/TMMM/AppendGroup", appendChannelIParam)
                    .Success(_ => { log.Debug("成功添加通道控制器从站输入内存分组"); })
                    .Error(ex => { throw new Exception("无法添加通道控制器从站输入内存分组", ex); })
                    .Request();
                    
            }

            log.Debug("添加通道控制器从站输出内存分组指针列表");
            // Same steps as the input loop, but in the Q area: pointers under the device, children
            // appended into channelQMBlockId.
            for (int i = 0; i < 16; i++)
            {
                string qPointerId = null;
                var addChannelQPointerParam = new JObject();
                addChannelQPointerParam["ParentId"] = deviceId;
                addChannelQPointerParam["StorageArea"] = "Q";
                addChannelQPointerParam["PointerType"] = "Slave";
                addChannelQPointerParam["OrderNumber"] = i;
                addChannelQPointerParam["Description"] = "通道控制器从站输出内存分组";
                ServerClient.CreateRequest("/TMMM/AddPointer", addChannelQPointerParam)
                    .Success(qPointerIdObject => 
                    {
                        log.Debug("成功添加通道控制器从站输出内存分组指针");
                        qPointerId = qPointerIdObject as string;
                    })
                    .Error(ex => { throw new Exception("无法添加通道控制器从站输出内存分组指针", ex); })
                    .Request();

                var appendChannelQParam = new JObject();
                appendChannelQParam["ParentId"] = channelQMBlockId;
                appendChannelQParam["DataId"] = qPointerId;
                appendChannelQParam["StorageArea"] = "Q";
                appendChannelQParam["Category"] = "Slave";
                appendChannelQParam["Size"] = 2040UL;
                appendChannelQParam["Description"] = "通道控制器从站输出内存分组";
                ServerClient.CreateRequest("/TMMM/AppendGroup", appendChannelQParam)
                    .Success(_ => { log.Debug("成功添加通道控制器从站输出内存分组"); })
                    .Error(ex => { throw new Exception("无法添加通道控制器从站输出内存分组", ex); })
                    .Request();
            }
        }

        /// <summary>
        /// Builds the ModBus M3 memory: one group under the device, then 15 slave slots. Each slot
        /// is a pointer plus a child group with MinSize 16 and Size 1024.
        /// </summary>
        private void AllocModBusSlaveMemory(JToken param)
        {
            string deviceId = param.Value<string>("DeviceId");

            log.Debug("添加控制器设备的M3区内存分组");
            // 1024 × 8 × 10 = 81920. The 15 children of Size 1024 take up 15360 of it.
            ulong m3Size = 1024UL * 8UL * 10UL;
            string m3BlockId = null;
            var addM3Param = new JObject();
            addM3Param["DataId"] = deviceId;
            addM3Param["StorageArea"] = "M3";
            addM3Param["Category"] = "ModBus";
            addM3Param["Size"] = m3Size;
            addM3Param["Description"] = "控制器设备M3区内存分组";
            ServerClient.CreateRequest("/TMMM/CreateGroup", addM3Param)
                .Success(m3BlockIdObject =>
                {
                    log.Debug("成功添加控制器设备的M3区内存分组");
                    m3BlockId = m3BlockIdObject as string;
                })
                .Error(ex => { throw new Exception("无法添加控制器设备的M3区内存分组", ex); })
                .Request();

            log.Debug("添加M3区的从站内存分组指针列表");
            // This area has 15 slots, while the channel areas have 16; OrderNumber runs 0 to 14.
            for (int i = 0; i < 15; i++)
            {
                string m3PointerId = null;
                var addM3PointerParam = new JObject();
                addM3PointerParam["ParentId"] = deviceId;
                addM3PointerParam["StorageArea"] = "M3";
                addM3PointerParam["PointerType"] = "Slave";
                addM3PointerParam["OrderNumber"] = i;
                addM3PointerParam["Description"] = "M3区从站内存分组指针";
                ServerClient.CreateRequest("/TMMM/AddPointer", addM3PointerParam)
                    .Success(m3PointerIdObject =>
                    {
                        log.Debug("成功添加M3区的从站内存分组指针");
                        m3PointerId = m3PointerIdObject as string;
                    })
                    .Error(ex => { throw new Exception("无法添加M3区的从站内存分组指针", ex); })
                    .Request();

                var appendM3Param = new JObject();
                appendM3Param["ParentId"] = m3BlockId;
                appendM3Param["DataId"] = m3PointerId;
                appendM3Param["StorageArea"] = "M3";
                appendM3Param["Category"] = "Slave";
                // Unlike the channel children, the M3 children send a MinSize of 16 along with
                // their Size of 1024.
                appendM3Param["MinSize"] = 16UL;
                appendM3Param["Size"] = 1024UL;
                appendM3Param["Description"] = "M3区的从站内存分组";
                ServerClient.CreateRequest("/TMMM/AppendGroup", appendM3Param)
                    .Success(_ => { log.Debug("成功添加M3区的从站内存分组"); })
                    .Error(ex => { throw new Exception("无法添加M3区的从站内存分组", ex); })
                    .Request();
            }
        }

        private void AllocDPSlaveMemory(JToken param)
        {
            string deviceId = param.Value<string>("DeviceId");

            log.Debug("添加控制器设备的DP输入内存分组");
            string dpIMBlockId = null;
            var addDPIMBlockParam = new JObject();
            addDPIMBlockParam["DataId"] = deviceId;
            addDPIMBlockParam["StorageArea"] = "I";
            addDPIMBlockParam["Category"] = "DP";
            // Only the DP groups send a StartIndex; the channel and M3 group requests carry none.
            addDPIMBlockParam["StartIndex"] = 48000UL;
            addDPIMBlockParam["Size"] = 48000UL;
            addDPIMBlockParam["Description"] = "控制器设备的DP输入内存分组";
            ServerClient.CreateRequest("/TMMM/CreateGroup", addDPIMBlockParam)
                .Success(dpIMBlockIdObject =>
                {
                    log.Debug("成功添加控制器设备的DP输入内存分组");
                    dpIMBlockId = dpIMBlockIdObject as string;
                })
                .Error(ex => { throw new Exception("无法添加控制器设备的DP输入内存分组", ex); })
                .Request();

            log.Debug("添加DP输入内存分组指针");
            // These pointers use PointerType DP instead of Slave. Like every other pointer here,
            // they are added under the device, and the append links each one to dpIMBlockId.
            for (int i = 0; i < 15; i++)
            {
                string dpPointerId = null;
                var addDPIPointerParam = new JObject();
                addDPIPointerParam["ParentId"] = deviceId;
                addDPIPointerParam["StorageArea"] = "I";
                addDPIPointerParam["PointerType"] = "DP";
                addDPIPointerParam["OrderNumber"] = i;
                addDPIPointerParam["Description"] = "DP配置输入内存分组指针";
                ServerClient.CreateRequest("/TMMM/AddPointer", addDPIPointerParam)
                    .Success(dpPointerIdObject =>
                    {
                        log.Debug("成功添加DP输入内存分组指针");
                        dpPointerId = dpPointerIdObject as string;
                    })
                    .Error(ex => { throw new Exception("无法添加DP输入内存分组指针", ex); })
                    .Request();

                var appendDPIParam = new JObject();
                appendDPIParam["ParentId"] = dpIMBlockId;
                appendDPIParam["DataId"] = dpPointerId;
                appendDPIParam["StorageArea"] = "I";
                appendDPIParam["Category"] = "DP";
                appendDPIParam["MinSize"] = 8UL;
                appendDPIParam["Size"] = 3200UL;
                appendDPIParam["Description"] = "DP配置输入内存分组";
                ServerClient.CreateRequest("/TMMM/AppendGroup", appendDPIParam)
                    .Success(_ => { log.Debug("成功添加DP配置输入内存分组"); })
                    .Error(ex => { throw new Exception("无法添加DP配置输入内存分组", ex); })
                    .Request();
            }

            // The output group is created only after all 15 input slots are done. It uses the same
            // StartIndex 48000 and Size 48000, but in the Q area.
            log.Debug("添加控制器设备的DP输出内存分组");
            string dpQMBlockId = null;
            var addDPQMBlockParam = new JObject();
            addDPQMBlockParam["DataId"] = deviceId;
            addDPQMBlockParam["StorageArea"] = "Q";
            addDPQMBlockParam["Category"] = "DP";
            addDPQMBlockParam["StartIndex"] = 48000UL;
            addDPQMBlockParam["Size"] = 48000UL;
            addDPQMBlockParam["Description"] = "控制器设备的DP输出内存分组";
            ServerClient.CreateRequest("/TMMM/CreateGroup", addDPQMBlockParam)
                .Success(dpQMBlockIdObject =>
                {
                    log.Debug("成功添加控制器设备的DP输出内存分组");
                    dpQMBlockId = dpQMBlockIdObject as string;
                })
                .Error(ex => { throw new Exception("无法添加控制器设备的DP输出内存分组", ex); })
                .Request();

            log.Debug("添加DP输出内存分组指针");
            for (int i = 0; i < 15; i++)
            {
                // This dpPointerId is scoped to this loop body, apart from the one in the input
                // loop, and starts as null on every pass.
                string dpPointerId = null;
                var addDPQPointerParam = new JObject();
                addDPQPointerParam["ParentId"] = deviceId;
                addDPQPointerParam["StorageArea"] = "Q";
                addDPQPointerParam["PointerType"] = "DP";
                addDPQPointerParam["OrderNumber"] = i;
                addDPQPointerParam["Description"] = "DP配置输出内存分组指针";
                ServerClient.CreateRequest("/TMMM/AddPointer", addDPQPointerParam)
                    .Success(dpPointerIdObject =>
                    {
                        log.Debug("成功添加DP输出内存分组指针");
                        dpPointerId = dpPointerIdObject as string;
                    })
                    .Error(ex => { throw new Exception("无法添加DP输出内存分组指针", ex); })
                    .Request();

                var appendDPQParam = new JObject();
                // The appends go into the Q group. If the CreateGroup reply was not a string,
                // dpQMBlockId is null and is sent as it is.
                appendDPQParam["ParentId"] = dpQMBlockId;
                appendDPQParam["DataId"] = dpPointerId;
                appendDPQParam["StorageArea"] = "Q";
                appendDPQParam["Category"] = "DP";
                appendDPQParam["MinSize"] = 8UL;
                appendDPQParam["Size"] = 3200UL;
                appendDPQParam["Description"] = "DP配置输出内存分组";
                ServerClient.CreateRequest("/TMMM/AppendGroup", appendDPQParam)
                    .Success(_ => { log.Debug("成功添加DP配置输出内存分组"); })
                    .Error(ex => { throw new Exception("无法添加DP配置输出内存分组", ex); })
                    .Request();
            }
        }
    }
}
