/*
 * Serves a fixed list of supported Siemens PLC device types, built in the constructor with a
 * single entry, and looks one up by exact name. Results are deep clones, so callers cannot change
 * the stored list through them.
 */
using System;
using System.Collections.Generic;
using NLog;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "SiemensPLCDeviceTypeConfigService", Type = typeof(ISiemensPLCDeviceTypeConfigService))]
    public class SiemensPLCDeviceTypeConfigServiceImpl : ISiemensPLCDeviceTypeConfigService
    {
        /// <summary>
        /// Both lookups read this list, whose entries hold Name and OrderNumber.
        /// </summary>
        public List<JToken> DeviceTypeList;

        public JArray GetDeviceTypeList()
        {
            JArray array = new JArray();

            foreach (JToken value in DeviceTypeList)
            {
                var newValue = value.DeepClone();
                array.Add(newValue);
            }

            return array;
        }


        public JToken GetDeviceTypeByName(string param)
        {
            JToken result = null;

            foreach (JToken value in DeviceTypeList) {
                String name = value.Value<String>("Name");
                // The match is exact and case-sensitive. "S7-200" returns a clone of its entry,
                // and any other name returns null.
                if (name == param) {
                    result = value.DeepClone();
                    break;
                }
            }

            return result;
        }

        public SiemensPLCDeviceTypeConfigServiceImpl() {
            InitDeviceTypeList();
        }

        void InitDeviceTypeList() {

            DeviceTypeList = new List<JToken>();

            JToken item200 = new JObject();
            item200["Name"] = "S7-200";
            item200["OrderNumber"] = 0;
            DeviceTypeList.Add(item200);
        }
    }
}
