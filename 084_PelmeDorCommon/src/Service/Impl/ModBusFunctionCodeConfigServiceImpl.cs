/*
 * Holds a fixed in-memory table of eight ModBus function-code entries and serves copies of it. The
 * constructor builds the table once, so every method reads the same list for the life of the
 * instance. Each entry is a JSON object with OrderNumber, a translated Name, Sign, Value, IOType
 * and StorageArea. Readers get deep clones, which means a caller can edit a returned entry without
 * changing what later callers see. Lookup is by Sign, because Value repeats across entries while
 * each Sign is distinct.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ModBus功能码配置服务
    /// </summary>
    [AppService(Name = "ModBusFunctionCodeConfigService", Type = typeof(IModBusFunctionCodeConfigService))]
    public class ModBusFunctionCodeConfigServiceImpl : IModBusFunctionCodeConfigService
    {
        /// <summary>
        /// 获取功能码列表
        /// </summary>
        /// <returns>返回功能码列表</returns>
        public JArray GetCodeList()
        {
            // A new array is built on each call; it holds all eight entries in list order, which
            // matches OrderNumber 0 to 7.
            JArray codeArray = new JArray();
            foreach (JToken codeInfo in this.CodeList)
            {
                // The clone keeps the shared CodeList entry unchanged if the caller modifies the
                // returned token.
                JToken code = codeInfo.DeepClone();
                codeArray.Add(code);
            }
            return codeArray;
        }

        /// <summary>
        /// 通过标识获取功能码
        /// </summary>
        /// <param name="param">标识</param>
        /// <returns>返回功能码</returns>
        public JToken GetCodeBySign(string param)
        {
            JToken code = null;
            // This is a linear scan that stops at the first match; a null or unknown sign matches
            // nothing, so the method returns null.
            foreach (JToken codeInfo in this.CodeList)
            {
                string sign = codeInfo.Value<string>("Sign");
                if (sign == param)
                {
                    // For example, GetCodeBySign("3_2") returns a copy of the eighth entry, whose
                    // Value is "3" and IOType is "2".
                    code = codeInfo.DeepClone();
                    break;
                }
            }
            return code;
        }

        /// <summary>
        /// 代码列表
        /// </summary>
        private List<JToken> CodeList;

        /// <summary>
        /// 代码列表初始化
        /// </summary>
        public ModBusFunctionCodeConfigServiceImpl()
        {
            InitCodeList();
        }

        /// <summary>
        /// 代码列表初始化
        /// </summary>
        private void InitCodeList()
        {
            // Names are translated here, once, so the entries keep the language that was active
            // when the instance was built.
            this.CodeList = new List<JToken>();
            JToken code1 = new JObject();
            code1["OrderNumber"] = 0;
            code1["Name"] = TATKConfiguration.LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.ReadOnlyCoilRegister}");
            code1["Sign"] = "1";
            code1["Value"] = "1";
            // IOType is "0" for the four entries whose translation keys start with ReadOnly, "1"
            // for the two WriteOnly entries and "2" for the two ReadAndWrite entries.
            code1["IOType"] = "0";
            // All eight entries use the same StorageArea value.
            code1["StorageArea"] = "M3";
            this.CodeList.Add(code1);
            JToken code2 = new JObject();
            code2["OrderNumber"] = 1;
            code2["Name"] = TATKConfiguration.LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.ReadOnlyDiscreteInputRegister}");
            code2["Sign"] = "2";
            code2["Value"] = "2";
            code2["IOType"] = "0";
            code2["StorageArea"] = "M3";
            this.CodeList.Add(code2);
            JToken code3 = new JObject();
            code3["OrderNumber"] = 2;
            code3["Name"] = TATKConfiguration.LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.ReadOnlyHoldingRegister}");
            code3["Sign"] = "3";
            code3["Value"] = "3";
            code3["IOType"] = "0";
            code3["StorageArea"] = "M3";
            this.CodeList.Add(code3);
            JToken code4 = new JObject();
            code4["OrderNumber"] = 3;
            code4["Name"] = TATKConfiguration.LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.ReadOnlyInputRegister}");
            code4["Sign"] = "4";
            code4["Value"] = "4";
            code4["IOType"] = "0";
            code4["StorageArea"] = "M3";
            this.CodeList.Add(code4);
            JToken code5 = new JObject();
            code5["OrderNumber"] = 4;
            code5["Name"] = TATKConfiguration.LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.WriteOnlyCoilRegister}");
            // Sign and Value are the same combined string here, so looking up "5/15" finds this
            // entry.
            code5["Sign"] = "5/15";
            code5["Value"] = "5/15";
            code5["IOType"] = "1";
            code5["StorageArea"] = "M3";
            this.CodeList.Add(code5);
            JToken code6 = new JObject();
            code6["OrderNumber"] = 5;
            code6["Name"] = TATKConfiguration.LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.WriteOnlyHoldingRegister}");
            code6["Sign"] = "6/16";
            code6["Value"] = "6/16";
            code6["IOType"] = "1";
            code6["StorageArea"] = "M3";
            this.CodeList.Add(code6);
            JToken code7 = new JObject();
            code7["OrderNumber"] = 6;
            code7["Name"] = TATKConfiguration.LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.ReadAndWriteCoilRegister}");
            // Sign "1_2" differs from Value "1", which keeps this entry separate from the first
            // entry even though both have Value "1".
            code7["Sign"] = "1_2";
            code7["Value"] = "1";
            code7["IOType"] = "2";
            code7["StorageArea"] = "M3";
            this.CodeList.Add(code7);
            JToken code8 = new JObject();
            code8["OrderNumber"] = 7;
            code8["Name"] = TATKConfiguration.LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.ReadAndWriteHoldingRegister}");
            // As with the previous entry, Sign "3_2" is unique while Value "3" repeats the third
            // entry's Value.
            code8["Sign"] = "3_2";
            code8["Value"] = "3";
            code8["IOType"] = "2";
            code8["StorageArea"] = "M3";
            this.CodeList.Add(code8);
        }
    }
}
