/*
 * Describes the ModBus function codes and register types a channel can use, and looks up a
 * function code from a register type and an access direction. The constructor builds two lists
 * once. CodeList holds eight entries, each pairing a RegisterType and an IOType with a
 * function-code Value. RegisterList holds four register types, each listing the IOTypes it
 * permits. Every RegisterType/IOType pair offered in RegisterList matches exactly one CodeList
 * entry, which GetCodeByRegisterTypeAndIOType finds. All getters return deep clones, so the stored
 * lists stay unchanged.
 */
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ModBusFunctionCodeConfigNewService", Type = typeof(IModBusFunctionCodeConfigNewService))]
    public class ModBusFunctionCodeConfigNewServiceImpl : IModBusFunctionCodeConfigNewService
    {
        /// <summary>
        /// IOType "0" means read-only, "1" write-only and "2" read-write, and RegisterType uses the
        /// same codes as RegisterList's Value.
        /// </summary>
        private List<JToken> CodeList;
        /// <summary>
        /// Each register type carries an IOTypes array listing the directions permitted for it.
        /// </summary>
        private List<JToken> RegisterList;

        public JArray GetCodeList()
        {
            JArray result = new JArray();
            foreach (JToken item in CodeList)
            {
                JToken dataType = item.DeepClone();
                result.Add(dataType);
            }
            return result;
        }

        /// <summary>
        /// The nested IOTypes arrays are cloned along with each entry.
        /// </summary>
        public JArray GetRegisterList()
        {
            JArray result = new JArray();
            foreach (JToken item in RegisterList)
            {
                JToken dataType = item.DeepClone();
                result.Add(dataType);
            }
            return result;
        }

        /// <summary>
        /// Returns the first entry matching both RegisterType and IOType, or null. RegisterType "4"
        /// with IOType "2" gives the read-write holding entry with Value "3", and RegisterType "1"
        /// with IOType "1" gives null because discrete inputs have no write entry.
        /// </summary>
        public JToken GetCodeByRegisterTypeAndIOType(JToken param)
        {
            string registerType = param.Value<string>("RegisterType");
            string ioType = param.Value<string>("IOType");
            JToken result = null;
            foreach (JToken item in CodeList)
            {
                string r = item.Value<string>("RegisterType");
                string i = item.Value<string>("IOType");
                if (r == registerType && i == ioType)
                {
                    result = item.DeepClone();
                    break;
                }
            }
            return result;
        }

        public ModBusFunctionCodeConfigNewServiceImpl()
        {
            InitCodeList();
        }

        /// <summary>
        /// Names are translated when the constructor runs, so they keep the language in effect at
        /// that moment.
        /// </summary>
        private void InitCodeList()
        {
            CodeList = new List<JToken>();

            JToken functionCode00 = new JObject();
            functionCode00["OrderNumber"] = 0;
            functionCode00["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.ReadOnlyCoilRegister}");
            functionCode00["RegisterType"] = "0";
            // Value is the function-code string that ModBusDataTypeConfigServiceImpl compares
            // against "1", "2" and "5/15" to limit the data types to BOOL.
            functionCode00["Value"] = "1";
            functionCode00["IOType"] = "0";
            // All eight entries use the same StorageArea "M3".
            functionCode00["StorageArea"] = "M3";
            CodeList.Add(functionCode00);

            JToken functionCode01 = new JObject();
            functionCode01["OrderNumber"] = 1;
            functionCode01["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.ReadOnlyDiscreteInputRegister}");
            functionCode01["RegisterType"] = "1";
            functionCode01["Value"] = "2";
            functionCode01["IOType"] = "0";
            functionCode01["StorageArea"] = "M3";
            CodeList.Add(functionCode01);

            JToken functionCode02 = new JObject();
            functionCode02["OrderNumber"] = 2;
            functionCode02["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.ReadOnlyHoldingRegister}");
            functionCode02["RegisterType"] = "4";
            functionCode02["Value"] = "3";
            functionCode02["IOType"] = "0";
            functionCode02["StorageArea"] = "M3";
            CodeList.Add(functionCode02);

            JToken functionCode03 = new JObject();
            functionCode03["OrderNumber"] = 3;
            functionCode03["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.ReadOnlyInputRegister}");
            functionCode03["RegisterType"] = "3";
            functionCode03["Value"] = "4";
            functionCode03["IOType"] = "0";
            functionCode03["StorageArea"] = "M3";
            CodeList.Add(functionCode03);

            JToken functionCode04 = new JObject();
            functionCode04["OrderNumber"] = 4;
            functionCode04["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.WriteOnlyCoilRegister}");
            functionCode04["RegisterType"] = "0";
            // Write entries hold the single-write and multiple-write codes in one string, such as
            // 5 and 15 for coils, and the pair is kept as text without being split here.
            functionCode04["Value"] = "5/15";
            functionCode04["IOType"] = "1";
            functionCode04["StorageArea"] = "M3";
            CodeList.Add(functionCode04);

            JToken functionCode05 = new JObject();
            functionCode05["OrderNumber"] = 5;
            functionCode05["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.WriteOnlyHoldingRegister}");
            functionCode05["RegisterType"] = "4";
            functionCode05["Value"] = "6/16";
            functionCode05["IOType"] = "1";
            functionCode05["StorageArea"] = "M3";
            CodeList.Add(functionCode05);

            JToken functionCode06 = new JObject();
            functionCode06["OrderNumber"] = 6;
            functionCode06["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.ReadAndWriteCoilRegister}");
            functionCode06["RegisterType"] = "0";
            // Read-write entries reuse the read function code, so Value "1" appears twice in
            // CodeList and the value alone does not identify an entry.
            functionCode06["Value"] = "1";
            functionCode06["IOType"] = "2";
            functionCode06["StorageArea"] = "M3";
            CodeList.Add(functionCode06);

            JToken functionCode07 = new JObject();
            functionCode07["OrderNumber"] = 7;
            functionCode07["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.ReadAndWriteHoldingRegister}");
            functionCode07["RegisterType"] = "4";
            functionCode07["Value"] = "3";
            functionCode07["IOType"] = "2";
            functionCode07["StorageArea"] = "M3";
            CodeList.Add(functionCode07);

            JToken ioType0 = new JObject();
            // The three direction labels are fixed literals meaning read-only, write-only and
            // read-write, and they are not passed through LanguageHelper like the other names.
            ioType0["Name"] = "只读";
            ioType0["Value"] = "0";

            JToken ioType1 = new JObject();
            ioType1["Name"] = "只写";
            ioType1["Value"] = "1";

            JToken ioType2 = new JObject();
            ioType2["Name"] = "读写";
            ioType2["Value"] = "2";

            RegisterList = new List<JToken>();
            JToken registerType0 = new JObject();
            registerType0["OrderNumber"] = 0;
            registerType0["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.CoilRegister}");
            registerType0["Value"] = "0";
            JArray ioTypeArray00 = new JArray()
            {
                ioType0,
                ioType1,
                ioType2
            };
            registerType0["IOTypes"] = ioTypeArray00;
            RegisterList.Add(registerType0);

            JToken registerType1 = new JObject();
            registerType1["OrderNumber"] = 1;
            registerType1["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.DiscreteInputRegister}");
            registerType1["Value"] = "1";
            // Discrete inputs allow only read-only, matching their single read entry in CodeList.
            JArray ioTypeArray01 = new JArray()
            {
                ioType0
            };
            registerType1["IOTypes"] = ioTypeArray01;
            RegisterList.Add(registerType1);

            JToken registerType2 = new JObject();
            registerType2["OrderNumber"] = 2;
            registerType2["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.InputRegister}");
            // OrderNumber 2 carries Value "3" because the register type codes skip 2, so
            // OrderNumber rather than Value gives the listing order here and for holding
            // registers.
            registerType2["Value"] = "3";
            JArray ioTypeArray02 = new JArray()
            {
                ioType0
            };
            registerType2["IOTypes"] = ioTypeArray02;
            RegisterList.Add(registerType2);

            JToken registerType3 = new JObject();
            registerType3["OrderNumber"] = 3;
            registerType3["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.HoldingRegister}");
            registerType3["Value"] = "4";
            JArray ioTypeArray03 = new JArray()
            {
                ioType0,
                ioType1,
                ioType2
            };
            registerType3["IOTypes"] = ioTypeArray03;
            RegisterList.Add(registerType3);
        }
    }
}
