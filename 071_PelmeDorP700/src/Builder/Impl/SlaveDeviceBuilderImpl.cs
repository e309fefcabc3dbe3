/*
 * Builds the device list for a parent: the local configuration comes first, then each slave the
 * database returns for the same parent. Each slave is dispatched by its DeviceType string to the
 * matching type builder. That builder fills the slave token in place, so the value returned from
 * GetDevice is not needed. Every slave gets a 1-based OrderNumber.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.P700.Builder;

namespace PelmeDor.P700.Builder.Impl
{
    [AppService(Names = new string[] { "SlaveDeviceBuilder" }, Types = new Type[] { typeof(ISlaveDeviceBuilder) })]
    public class SlaveDeviceBuilderImpl : ISlaveDeviceBuilder
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LOCBuilder")]
        public ILOCBuilder LOCBuilder;

        [AppResource("CI710SlaveDeviceBuilder")]
        public ICI710SlaveDeviceBuilder CI710Builder;

        [AppResource("CM710SlaveDeviceBuilder")]
        public ICM710SlaveDeviceBuilder CM710Builder;

        [AppResource("CM720SlaveDeviceBuilder")]
        public ICM720SlaveDeviceBuilder CM720Builder;

        [AppResource("ModBusSlaveDeviceBuilder")]
        public IModBusSlaveDeviceBuilder ModBusBuilder;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JArray GetDeviceList(string param)
        {
            // 结果集
            JArray jArray = new JArray();

            // 获取本地配置
            JToken local = LOCBuilder.GetLOCByParentId(param);
            // The local entry sits at index 0 even when there are no slaves, in which case it is
            // the only entry.
            jArray.Add(local);

            // 数据库模块获取从站列表
            log.Debug("调用数据库模块获取从站列表");
            JArray slaveJArray = null;
            ServerClient.CreateRequest("/SlaveDeviceView/GetDeviceList", param)
                .Success((slaveListObject) =>
                {
                    log.Debug("数据库模块成功获取从站列表");
                    slaveJArray = slaveListObject as JArray;
                }).Error((ex) =>
                {
                    throw new Exception("数据库模块未能成功获取从站列表", ex);
                }).Request();
            if (slaveJArray != null && slaveJArray.Count > 0)
            {
                int slaveCounter = slaveJArray.Count;
                for (int counter = 0; counter < slaveCounter; counter++)
                {
                    JToken slaveJson = slaveJArray[counter];
                    string type = slaveJson.Value<string>("DeviceType");
                    // Types 3, 4, 5 and 6 go to the CI710, CM710, CM720 and ModBus builders. Any
                    // other type is added with only OrderNumber set.
                    if (type == "3")
                    {
                        CI710Builder.GetDevice(slaveJson);
                    }
                    else if (type == "4")
                    {
                        CM710Builder.GetDevice(slaveJson);
                    }
                    else if (type == "5")
                    {
                        CM720Builder.GetDevice(slaveJson);
                    }
                    else if (type == "6")
                    {
                        ModBusBuilder.GetDevice(slaveJson);
                    }
                    else
                    {

                    }

                    // 保存序号
                    slaveJson["OrderNumber"] = counter + 1;
                    // 添加到返回结果集
                    jArray.Add(slaveJson);
                }
            }

            return jArray;
        }
    }
}
