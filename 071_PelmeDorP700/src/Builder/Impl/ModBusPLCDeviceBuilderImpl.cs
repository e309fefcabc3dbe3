/*
 * Builds the Modbus PLC device list for one parent key, with each device carrying its storage
 * areas. GetDeviceList fetches the devices and calls GetDevice on each one, which adds the area
 * list from the ModBusStorageAreaBuilder resource. It then stamps each device with its position.
 * Tokens are changed in place, and the array returned is the one the request produced.
 */
using System;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.Builder;
using NLog;

namespace PelmeDor.P700.Builder.Impl
{
    [AppService(Names = new string[] { "ModBusPLCDeviceBuilder" }, Types = new Type[] { typeof(IModBusPLCDeviceBuilder) })]
    public class ModBusPLCDeviceBuilderImpl : IModBusPLCDeviceBuilder
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ModBusStorageAreaBuilder")]
        public IModBusStorageAreaBuilder AreaBuilder;
        public JArray GetDeviceList(string param)
        {
            log.Debug("调用数据库模块获取设备列表");
            JArray deviceJArray = null;
            ServerClient
            .CreateRequest("/ModBusPLCDeviceView/GetDeviceList", param)
            .Success(delegate (object deviceListObject)
            {
                log.Debug("数据库模块成功获取设备列表");
                deviceJArray = deviceListObject as JArray;
            })
            .Error(delegate (Exception ex)
            {
                throw new Exception("数据库模块未能成功获取设备列表", ex);
            })
            .Request();

            // A null or empty result returns null instead of an empty array.
            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                int length = deviceJArray.Count;
                for (int index = 0; index < length; index++)
                {
                    JToken deviceJToken = deviceJArray[index];
                    GetDevice(deviceJToken);
                    // Zero-based position in the fetched order, set after GetDevice whether or not
                    // areas were found: three devices get 0, 1 and 2.
                    deviceJToken["OrderNumber"] = index;
                }
                return deviceJArray;
            }
            return null;
        }

        public JToken GetDevice(JToken param)
        {
            string Id = param.Value<string>("Id");
            var storageAreaJArray = AreaBuilder.GetAreaList(Id);
            // Count and GroupList are added together, and only when at least one area exists.
            if(storageAreaJArray!= null && storageAreaJArray.Count>0)
            {
                int count = storageAreaJArray.Count;
                param["Count"] = count;
                param["GroupList"] = storageAreaJArray;
            }
            return param;
        }
    }
}
