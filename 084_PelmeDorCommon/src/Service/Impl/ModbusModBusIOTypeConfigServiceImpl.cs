/*
 * Holds a fixed table of three ModBus IO types, built once in the constructor. Each entry has a
 * display Name, a string Value of "0", "1" or "2", and an OrderNumber. The getters hand out deep
 * clones, so changes made by callers never reach the stored table.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Mimevan.Tools.CSS.Local;
using NLog;
using PelmeDor.Common.Service;
using TorvoLin.Common.TATK;
using static System.Net.Mime.MediaTypeNames;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data.SqlTypes;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;




namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ModbusModBusIOTypeConfigService", Type = typeof(IModbusModBusIOTypeConfigService))]
    public class ModbusModBusIOTypeConfigServiceImpl : IModbusModBusIOTypeConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        private List<JToken> IOTypeList;


        public JArray GetIOTypeList()
        {
            log.Debug("获取ModbusModBus读写类型列表...");
            JArray result = new JArray();
            // An empty table yields null rather than an empty array; with the three entries built
            // below that does not happen.
            foreach(JToken ioType in IOTypeList)
            {
                JToken duplicate = ioType.DeepClone();
                result.Add(duplicate);
            }
            log.Debug("获取完成");
            if (result.Count > 0)
                return result;
            return null;
        }

        public JToken GetIOTypeByName(string param)
        {
            log.Debug("根据名称获取ModbusModBus读写类型...");
            JToken result = null;
            // Lookups by Name or by Value return a clone of the first exact, case-sensitive match,
            // or null when nothing matches, including when param is null.
            foreach(JToken ioType in IOTypeList)
            {
                string name = ioType.Value<string>("Name");
                if(name == param)
                {
                    result = ioType.DeepClone();
                    break;
                }
            }
            log.Debug("获取完成");
            return result;
        }

        public JToken GetIOTypeByValue(string param)
        {
            log.Debug("根据值获取ModbusModBus读写类型...");
            JToken result = null;
            foreach (JToken ioType in IOTypeList)
            {
                string value = ioType.Value<string>("Value");
                if (value == param)
                {
                    result = ioType.DeepClone();
                    break;
                }
            }
            log.Debug("获取完成");
            return result;
        }

        public ModbusModBusIOTypeConfigServiceImpl()
        {
            this.InitIOTypeList();
        }

        /// <summary>
        /// Value is compared as a string by the lookups, so "0" matches but "00" does not;
        /// OrderNumber holds the same number as an int.
        /// </summary>
        private void InitIOTypeList()
        {
            this.IOTypeList = new List<JToken>();
            JToken ioType_0 = new JObject();
            ioType_0["Name"] = "只读";
            ioType_0["Value"] = "0";
            ioType_0["OrderNumber"] = 0;
            this.IOTypeList.Add(ioType_0);
            JToken ioType_1 = new JObject();
            ioType_1["Name"] = "只写";
            ioType_1["Value"] = "1";
            ioType_1["OrderNumber"] = 1;
            this.IOTypeList.Add(ioType_1);
            JToken ioType_2 = new JObject();
            ioType_2["Name"] = "读写";
            ioType_2["Value"] = "2";
            ioType_2["OrderNumber"] = 2;
            this.IOTypeList.Add(ioType_2);
        }
    }
}
