/*
 * Collects the slave list from the database view and enriches each entry by its device type.
 * GetDeviceList requests the list, then passes type "3" entries to the CI510 builder and type "6"
 * entries to the ModBus builder. It stamps each entry's position as OrderNumber and appends the
 * entry to the result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P500.Builder.Impl
{
    [AppService(
     Names = new string[] { "SlaveDeviceBuilder" },
     Types = new Type[] { typeof(ISlaveDeviceBuilder) }
 )]
    public class SlaveDeviceBuilderImpl:ISlaveDeviceBuilder
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LOCBuilder")]
        public ILOCBuilder LOCBuilder;

        [AppResource("CI510SlaveDeviceBuilder")]
        public ICI510SlaveDeviceBuilder CI510Builder;

        [AppResource("ModBusSlaveDeviceBuilder")]
        public IModBusSlaveDeviceBuilder ModBusBuilder;

        public JArray GetDeviceList(string param)
        {
            JArray deviceList = new JArray();
            log.Debug("调用数据库模块获取从站列表");
            JArray slaveJArray = null;
            // The array is read only after Request returns, so the loop sees it only if the
            // success callback has stored it by then.
            ServerClient
               .CreateRequest("/Views/Slave/GetDeviceList", param)
               .Success(slaveListObject =>
               {
                   log.Debug("数据库模块成功获取从站列表");
                   slaveJArray = slaveListObject as JArray;
               })
               .Error(ex =>
               {
                   // Unlike the success path, the error callback throws a wrapping exception
                   // rather than only logging.
                   throw new Exception("数据库模块未能成功获取从站列表", ex);
               })
               .Request();

            // A null, non-array or empty result leaves the list empty, so callers get an empty
            // JArray, not null.
            if (slaveJArray != null && slaveJArray.Count > 0)
            {
                int sCount = slaveJArray.Count;

                for (int i = 0; i < sCount; i++)
                {
                    var slaveJToken = slaveJArray[i];
                    string deviceType = slaveJToken.Value<string>("DeviceType");

                    if (deviceType == "3")//if is CI510 
                    {
                        // The builders' return values are dropped, so only changes made to the
                        // token itself reach the list.
                        CI510Builder.GetDevice(slaveJToken);
                    }
                    else if (deviceType == "6")//if is Generic ModBus
                    {
                        ModBusBuilder.GetDevice(slaveJToken);
                    }
                    else { }
                    // Set on every entry, matched or not: with types "3", "6", "1" the entries get
                    // 0, 1 and 2, and the third is otherwise unchanged.
                    slaveJToken["OrderNumber"] = i;
                    deviceList.Add(slaveJToken);
                }
            }
    
            return deviceList;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
