/*
 * Holds a fixed table of four ModBus register types, built in the constructor. Each entry has a
 * display Name, a RegisterType of "0", "1", "3" or "4", and a ValveList of the function code signs
 * served by that register. Lookups return deep clones, so callers cannot alter the table.
 * GetRegisterTypeByValue maps a function code sign to its register type, and the lists also
 * include the combined "5/15" and "6/16" signs.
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
    [AppService(Name = "ModbusModBusRegisterTypeConfigService", Type = typeof(IModbusModBusRegisterTypeConfigService))]
    public class ModbusModBusRegisterTypeConfigServiceImpl : IModbusModBusRegisterTypeConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        private List<JToken> RegisterList;

        /// <summary>
        /// An empty table yields null rather than an empty array; with the four entries built below
        /// it never is empty.
        /// </summary>
        public JArray GetRegisterTypeList()
        {
            log.Debug("获取ModbusModBus寄存器类型列表...");
            JArray result = new JArray();
            foreach(JToken register in RegisterList)
            {
                JToken duplicate = register.DeepClone();
                result.Add(duplicate);
            }
            log.Debug("获取完成");
            if (result.Count > 0)
                return result;
            return null;
        }

        /// <summary>
        /// Name matching is exact and returns a clone of the first match, or null.
        /// </summary>
        public JToken GetRegisterTypeByName(string param)
        {
            log.Debug("根据名称获取ModbusModBus寄存器类型...");
            JToken result = null;
            foreach(JToken register in RegisterList)
            {
                string name = register.Value<string>("Name");
                if(name == param)
                {
                    result = register.DeepClone();
                    break;
                }
            }
            log.Debug("获取完成");
            return result;
        }

        /// <summary>
        /// Every entry is checked with no early exit, so a sign listed twice would return the last
        /// entry; in the table below each sign appears once. Example: "16" gives the entry with
        /// RegisterType "4", "2" gives "1", and an unknown sign gives null.
        /// </summary>
        public JToken GetRegisterTypeByValue(string param)
        {
            log.Debug("根据值获取ModbusModBus寄存器类型...");
            JToken result = null;
            foreach (JToken register in RegisterList)
            {
                List<string> valveList = register.Value<JArray>("ValveList").ToObject<List<string>>();
                string exist = valveList.Find(new Predicate<string>((string x) => x == param));
                // Find returns null when no string matches, so IsNullOrEmpty detects a miss.
                if (!string.IsNullOrEmpty(exist))
                {
                    result = register.DeepClone();
                }
            }
            log.Debug("获取完成");
            return result;
        }

        public ModbusModBusRegisterTypeConfigServiceImpl()
        {
            this.InitRegisterTypeList();
        }

        private void InitRegisterTypeList()
        {
            this.RegisterList = new List<JToken>();
            JToken register_0 = new JObject();
            register_0["Name"] = TATKConfiguration.LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.CoilRegister}");
            register_0["Name"] =  "[0区]" + "线圈寄存器";
            // Coils cover read code 1, write codes 5 and 15, and the combined "5/15" key that
            // ToAreaList uses as an area name.
            register_0["ValveList"] = new JArray()
            {
                "1",
                "5",
                "15",
                "5/15"
            };
            register_0["RegisterType"] = "0";

            RegisterList.Add(register_0);

            JToken register_1 = new JObject();
            register_1["Name"] = TATKConfiguration.LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.DiscreteInputRegister}");
            register_1["Name"] = "[1区]" + "离散输入寄存器";
            // Discrete inputs are read-only, so only code 2 maps here.
            register_1["ValveList"] = new JArray()
            {
                "2",
            };
            register_1["RegisterType"] = "1";
            RegisterList.Add(register_1);

            JToken register_3 = new JObject();
            register_3["Name"] = TATKConfiguration.LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.InputRegister}");
            register_3["Name"] = "[3区]" + "输入寄存器";
            // Input registers are read-only, so only read code 4 maps here.
            register_3["ValveList"] = new JArray()
            {
                "4",
            };
            register_3["RegisterType"] = "3";
            RegisterList.Add(register_3);

            JToken register_4 = new JObject();
            register_4["Name"] = TATKConfiguration.LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.HoldingRegister}");
            register_4["Name"] = "[4区]" + "保持寄存器";
            // Holding registers cover read code 3, write codes 6 and 16, and the combined "6/16"
            // key.
            register_4["ValveList"] = new JArray()
            {
                "3",
                "6",
                "16",
                "6/16"
            };
            register_4["RegisterType"] = "4";
            RegisterList.Add(register_4);
        }
    }
}
