/*
 * Builds a nested description of PLC devices for callers of the PLCDeviceBuilder service.
 * GetDeviceList fetches raw device records over the event server client, numbers them in arrival
 * order, and passes each one to GetDevice. GetDevice asks the injected PLCVariableGroupBuilder for
 * that device's groups and attaches them. Because the group builder in turn pulls variables from
 * PLCVariableBuilder, one call here walks device, group and variable lookups, and an exception
 * thrown at any level ends the whole list.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Builder.Impl
{
    /// <summary>
    /// PLC设备构建器服务实现
    /// </summary>
    [AppServiceAttribute(Name = "PLCDeviceBuilder", Type = typeof(IPLCDeviceBuilder))]
    public class PLCDeviceBuilderImpl : IPLCDeviceBuilder
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// PLC分组构建器
        /// </summary>
        [AppResource("PLCVariableGroupBuilder")]
        public IPLCVariableGroupBuilder GroupService;
        /// <summary>
        /// 获取PLC设备列表
        /// </summary>
        /// <param name="param">Type类型</param>
        /// <returns>PLC设备列表</returns>
        public JArray GetDeviceList(string param)
        {
            log.Debug("获取PLC设备列表...");
            JArray deviceJArray = null;
            log.Debug("调用数据库模块获取PLC设备列表");
            JArray deviceListJArray = null;
            // The result is read right after Request() returns. If Success has not set the array
            // by then, or Error ran instead, the array stays null and the method returns null.
            ServerClient.CreateRequest("/PLC/GetDeviceList", param).Success(delegate (Object deviceListObject)
            {
                log.Debug("数据库模块成功获取PLC设备列表");
                deviceListJArray = deviceListObject as JArray;
            }).Error(delegate (System.Exception ex)
            {
                log.Error(ex, "数据库模块未能成功获取PLC设备列表");
            }).Request();
            if (deviceListJArray != null && deviceListJArray.Count > 0)
            {
                deviceJArray = new JArray();
                int index = 0;
                // OrderNumber is written into the fetched record before GetDevice copies it, so
                // three devices come out as 0, 1 and 2 in the order the database returned them.
                foreach (JToken deviceJson in deviceListJArray)
                {
                    //设置设备索引
                    deviceJson["OrderNumber"] = index;
                    index = index + 1;

                    JToken device = GetDevice(deviceJson);
                    if (device != null)
                    {
                        deviceJArray.Add(device);
                    }
                }
            }
            log.Debug("获取完成");
            // Null, rather than an empty array, marks "no devices", so callers must test for null.
            return deviceJArray != null && deviceJArray.Count > 0 ? deviceJArray : null;
        }

        /// <summary>
        /// 获取PLC设备
        /// </summary>
        /// <param name="param">PLC设备Json</param>
        /// <returns>PLC设备</returns>
        public JToken GetDevice(JToken param)
        {
            log.Debug("获取PLC设备...");
            // Id only drives the group lookup and is not copied into the built device.
            string id = param.Value<string>("Id");
            string name = param.Value<string>("Name");
            string slaveId = param.Value<string>("SlaveId");
            string timeout = param.Value<string>("Timeout");
            int orderNumber = param.Value<int>("OrderNumber");

            int count = 0;
            //调用PLC分组构建器中接口获取PLC分组列表
            JArray groupList = GroupService.GetGroupList(id);
            // Count is the number of groups, or 0 when there are none. For example, a device with
            // 2 groups gets Count 2 and a VariableGroupList of 2 entries, while a device with none
            // gets Count 0 and no VariableGroupList key at all.
            if (groupList != null && groupList.Count > 0)
            {
                count = groupList.Count;
            }
            JToken device = new JObject();
            device["Name"] = name;
            device["SlaveId"] = slaveId;
            device["Timeout"] = timeout;
            device["Count"] = count;
            device["OrderNumber"] = orderNumber;
            if (groupList != null && groupList.Count > 0)
            {
                device["VariableGroupList"] = groupList;
            }
            log.Debug("获取完成");
            return device;
        }
    }
}
