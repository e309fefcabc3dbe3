using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Each entry is a property group: Name is a translated label, and Value is an array of
    /// options, each with Name, Code and Value.
    /// </summary>
    [AppService(Name = "ModBusPropertyConfigService" + "", Type = typeof(IModBusPropertyConfigService))]
    public class ModBusPropertyConfigServiceImpl : IModBusPropertyConfigService
    {
        /// <summary>
        /// This list has no lookup methods, so callers find a group by its position or by its
        /// translated Name.
        /// </summary>
        private List<JToken> PropertyList;

        /// <summary>
        /// Always returns an array, never null. Each group is deep-copied, so the nested option
        /// arrays are copied too.
        /// </summary>
        public JArray GetPropertyList()
        {
            JArray jArray = new JArray();
            foreach (JToken inner in PropertyList)
            {
                JToken temp = inner.DeepClone();
                jArray.Add(temp);
            }
            return jArray;
        }

        public ModBusPropertyConfigServiceImpl()
        {
            InitModBusPropertyList();
        }

        /// <summary>
        /// The group order is 16-bit, 32-bit, 64-bit, string byte order, string encoding, coil
        /// write code, then holding register write code. Any caller that picks a group by position
        /// depends on this order.
        /// </summary>
        private void InitModBusPropertyList()
        {
            PropertyList = new List<JToken>();
            JToken jToken = new JObject();
            // The group Name is translated at construction time, so a language change after that
            // is not reflected here.
            jToken["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.16BitByteOrder}");
            JArray array = new JArray();
            JToken jToken1 = new JObject();
            // Within a group, each option's Name is its Code and its Value joined by a dash, for
            // example Code "1" with Value "12" gives "1-12". Change all three together.
            jToken1["Name"] = "0-21";
            jToken1["Code"] = "0";
            jToken1["Value"] = "21";
            array.Add(jToken1);
            JToken jToken2 = new JObject();
            jToken2["Name"] = "1-12";
            jToken2["Code"] = "1";
            jToken2["Value"] = "12";
            array.Add(jToken2);
            jToken["Value"] = array;
            PropertyList.Add(jToken);
            JToken jToken3 = new JObject();
            jToken3["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.32BitByteOrder}");
            JArray array1 = new JArray();
            JToken jToken4 = new JObject();
            jToken4["Name"] = "0-4321";
            jToken4["Code"] = "0";
            jToken4["Value"] = "4321";
            array1.Add(jToken4);
            JToken jToken5 = new JObject();
            jToken5["Name"] = "1-3412";
            jToken5["Code"] = "1";
            jToken5["Value"] = "3412";
            array1.Add(jToken5);
            JToken jToken6 = new JObject();
            jToken6["Name"] = "2-2143";
            jToken6["Code"] = "2";
            jToken6["Value"] = "2143";
            array1.Add(jToken6);
            JToken jToken7 = new JObject();
            jToken7["Name"] = "3-1234";
            jToken7["Code"] = "3";
            jToken7["Value"] = "1234";
            array1.Add(jToken7);
            jToken3["Value"] = array1;
            PropertyList.Add(jToken3);
            JToken jToken8 = new JObject();
            jToken8["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.64BitByteOrder}");
            JArray array2 = new JArray();
            JToken jToken9 = new JObject();
            jToken9["Name"] = "0-8765_4321";
            // Each 64-bit Value is two 4-digit halves joined by an underscore, for example
            // "7856_3412". Codes 0 to 7 run in list order.
            jToken9["Code"] = "0";
            jToken9["Value"] = "8765_4321";
            array2.Add(jToken9);
            JToken jToken10 = new JObject();
            jToken10["Name"] = "1-7856_3412";
            jToken10["Code"] = "1";
            jToken10["Value"] = "7856_3412";
            array2.Add(jToken10);
            JToken jToken11 = new JObject();
            jToken11["Name"] = "2-6587_2143";
            jToken11["Code"] = "2";
            jToken11["Value"] = "6587_2143";
            array2.Add(jToken11);
            JToken jToken12 = new JObject();
            jToken12["Name"] = "3-5678_1234";
            jToken12["Code"] = "3";
            jToken12["Value"] = "5678_1234";
            array2.Add(jToken12);
            JToken jToken13 = new JObject();
            jToken13["Name"] = "4-4321_8765";
            jToken13["Code"] = "4";
            jToken13["Value"] = "4321_8765";
            array2.Add(jToken13);
            JToken jToken14 = new JObject();
            jToken14["Name"] = "5-3412_7856";
            jToken14["Code"] = "5";
            jToken14["Value"] = "3412_7856";
            array2.Add(jToken14);
            JToken jToken15 = new JObject();
            jToken15["Name"] = "6-2143_6587";
            jToken15["Code"] = "6";
            jToken15["Value"] = "2143_6587";
            array2.Add(jToken15);
            JToken jToken16 = new JObject();
            jToken16["Name"] = "7-1234_5678";
            jToken16["Code"] = "7";
            jToken16["Value"] = "1234_5678";
            array2.Add(jToken16);
            jToken8["Value"] = array2;
            PropertyList.Add(jToken8);
            JToken jToken17 = new JObject();
            jToken17["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.StringByteOrder}");
            JArray array3 = new JArray();
            JToken jToken18 = new JObject();
            jToken18["Name"] = "0-21";
            jToken18["Code"] = "0";
            jToken18["Value"] = "21";
            array3.Add(jToken18);
            JToken jToken19 = new JObject();
            jToken19["Name"] = "1-12";
            jToken19["Code"] = "1";
            jToken19["Value"] = "12";
            array3.Add(jToken19);
            jToken17["Value"] = array3;
            PropertyList.Add(jToken17);
            JToken jToken20 = new JObject();
            jToken20["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.StringEncodingFormat}");
            JArray array4 = new JArray();
            JToken jToken21 = new JObject();
            jToken21["Name"] = "0-GBK";
            jToken21["Code"] = "0";
            jToken21["Value"] = "GBK";
            array4.Add(jToken21);
            JToken jToken22 = new JObject();
            jToken22["Name"] = "1-UTF8";
            jToken22["Code"] = "1";
            jToken22["Value"] = "UTF8";
            array4.Add(jToken22);
            JToken jToken23 = new JObject();
            jToken23["Name"] = "2-UNICODE";
            jToken23["Code"] = "2";
            jToken23["Value"] = "UNICODE";
            array4.Add(jToken23);
            jToken20["Value"] = array4;
            PropertyList.Add(jToken20);
            JToken jToken24 = new JObject();
            // For the coil and holding register groups, Code, Value and Name are all the Modbus
            // function code itself, 5 or 15 here and 6 or 16 below, not an index.
            jToken24["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.WriteASingleCoilFunctionCode}");
            JArray array5 = new JArray();
            JToken jToken25 = new JObject();
            jToken25["Name"] = "5";
            jToken25["Code"] = "5";
            jToken25["Value"] = "5";
            array5.Add(jToken25);
            JToken jToken26 = new JObject();
            jToken26["Name"] = "15";
            jToken26["Code"] = "15";
            jToken26["Value"] = "15";
            array5.Add(jToken26);
            jToken24["Value"] = array5;
            PropertyList.Add(jToken24);
            JToken jToken27 = new JObject();
            jToken27["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.WriteASingleHoldFunctionCode}");
            JArray array6 = new JArray();
            JToken jToken28 = new JObject();
            jToken28["Name"] = "6";
            jToken28["Code"] = "6";
            jToken28["Value"] = "6";
            array6.Add(jToken28);
            JToken jToken29 = new JObject();
            jToken29["Name"] = "16";
            jToken29["Code"] = "16";
            jToken29["Value"] = "16";
            array6.Add(jToken29);
            jToken27["Value"] = array6;
            PropertyList.Add(jToken27);
        }

    }
}
