/*
 * Serves the fixed list of supported device types as JSON, built once in the constructor. Both the
 * list getter and the name lookup return deep clones, so the shared list is not changed through
 * them.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MitsubishiPLCDeviceTypeConfigService", Type = typeof(IMitsubishiPLCDeviceTypeConfigService))]
    public class MitsubishiPLCDeviceTypeConfigServiceImpl : IMitsubishiPLCDeviceTypeConfigService
    {
        /// <summary>
        /// Public and read at call time, so any replacement of or change to this list shows up in
        /// later results.
        /// </summary>
        public List<JToken> DeviceTypeList = null;

        public JArray GetDeviceTypeList()
        {
            JArray deviceJt = new JArray();

            foreach (JToken str in DeviceTypeList)
            {
                JToken tempDt = str.DeepClone();
                deviceJt.Add(tempDt);
            }

            return deviceJt;

        }

        public JToken GetDeviceTypeByName(string param)
        {
            JToken targetDt = null;

            // Exact, case-sensitive match on Name that returns the first hit. "FX_Serial" yields a
            // clone of the entry with OrderNumber 0, and an unknown name gives null.
            foreach (JToken str in DeviceTypeList)
            {
                string str1 = str.Value<string>("Name");
                if (str1 == param)
                {
                    targetDt = str.DeepClone();
                    break;
                }
            }

            return targetDt;

        }

        public MitsubishiPLCDeviceTypeConfigServiceImpl()
        {
            InitDeviceTypeList();
        }

        private void InitDeviceTypeList()
        {
            DeviceTypeList = new List<JToken>();

            JToken FX_SerialToken = new JObject();
            FX_SerialToken["Name"] = "FX_Serial";
            FX_SerialToken["OrderNumber"] = 0;
            DeviceTypeList.Add(FX_SerialToken);

            JToken FX0N_ProgramToken = new JObject();
            FX0N_ProgramToken["Name"] = "FX0N_Program";
            FX0N_ProgramToken["OrderNumber"] = 1;
            DeviceTypeList.Add(FX0N_ProgramToken);
        }


    }
}
