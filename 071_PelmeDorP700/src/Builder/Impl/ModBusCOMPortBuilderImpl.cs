/*
 * Builds the serial port list for a Modbus setup, with each port carrying its PLC devices.
 * GetPortList fetches the ports for the given key and passes each one to GetPort. GetPort looks up
 * devices by the port's Id through the resource named ModBusPLCDeviceBuilder and writes them into
 * that port token in place.
 */
using System;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;
using NLog;

namespace PelmeDor.P700.Builder.Impl
{
    [AppService(Names = new string[] { "ModBusCOMPortBuilder" }, Types = new Type[] { typeof(IModBusCOMPortBuilder) })]
    public class ModBusCOMPortBuilderImpl : IModBusCOMPortBuilder
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ModBusPLCDeviceBuilder")]
        public IModBusPLCDeviceBuilder DeviceBuilder;
        public JArray GetPortList(string param)
        {
            log.Debug("调用数据库模块获取串行端口列表");
            JArray comJArray = null;
            ServerClient
            .CreateRequest("/ModBusCOMPort/GetPortList", param)
            .Success(delegate (object comListObject)
            {
                log.Debug("数据库模块成功获取串行端口列表");
                comJArray = comListObject as JArray;
            })
            .Error(delegate (Exception ex)
            {
                throw new Exception("数据库模块未能成功获取串行端口列表", ex);
            })
            .Request();

            // A null or empty list yields null, not an empty array.
            if (comJArray != null && comJArray.Count > 0)
            {
                foreach (var comJToken in comJArray)
                {
                    // The return value is ignored because GetPort edits the token itself, so the
                    // returned array carries the additions.
                    GetPort(comJToken);
                }
                return comJArray;
            }
            return null;
        }

        public JToken GetPort(JToken param)
        {
            string Id = param.Value<string>("Id");
            var deviceJArray = DeviceBuilder.GetDeviceList(Id);
            // With no devices the port gets neither Count nor DeviceList; with three devices,
            // Count is 3.
            if(deviceJArray != null && deviceJArray.Count> 0)
            {
                int count = deviceJArray.Count;
                param["Count"] = count;
                param["DeviceList"] = deviceJArray;
            }

            return param;
        }
    }
}
