/*
 * Adds storage-area data to one ModBus slave entry. GetDevice looks up the area list for the
 * entry's Id and, when the list is non-empty, writes it as GroupList and its size as Count onto
 * the same token, which it then returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Builder;

namespace PelmeDor.P500.Builder.Impl
{
    [AppService(
 Names = new string[] { "ModBusSlaveDeviceBuilder" },
 Types = new Type[] { typeof(IModBusSlaveDeviceBuilder) }
)]
    public class ModBusSlaveDeviceBuilderImpl:IModBusSlaveDeviceBuilder
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ModBusStorageAreaBuilder")]
        public IModBusStorageAreaBuilder AreaBuilder;

        public JToken GetDevice(JToken param)
        {
            string addressID = param.Value<string>("Id");
            var addressJArray = AreaBuilder.GetAreaList(addressID);
            // A null or empty list returns the token untouched; a list of three areas gives Count
            // 3.
            if(addressJArray!=null && addressJArray.Count > 0)
            {
                param["Count"] = addressJArray.Count;
                param["GroupList"] = addressJArray;
            }
            return param;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
