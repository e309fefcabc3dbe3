/*
 * Builds a fixed list of seven ModBus option groups and hands out deep copies of it. Each group is
 * a JObject whose Name is a label translated through LanguageHelper and whose Value is a JArray of
 * choices. Each choice has Name, Code and Value fields. The groups are, in order: 16-bit, 32-bit
 * and 64-bit byte order, string byte order, string encoding, and the write-single-coil and
 * write-single-hold function codes. The constructor fills the list, and GetPropertyList only
 * copies it, so the labels stay in whatever language was active when the service was constructed.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ModBusPropertyConfigService", Type = typeof(IModBusPropertyConfigService))]
    public class ModBusPropertyConfigServiceImpl : IModBusPropertyConfigService
    {
        /// <summary>
        /// Set up only by InitModBusPropertyList; GetPropertyList reads it but never changes it.
        /// </summary>
        private List<JToken> PropertyList;

        /// <summary>
        /// Returns a new array of deep copies in the stored group order. Callers may change the
        /// result freely, and the result is never null. Unlike the other services, this method
        /// writes no log entries.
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

        private void InitModBusPropertyList()
        {
            PropertyList = new List<JToken>();
            // Every group follows this shape: a translated Name, then a Value array of choices.
            // Code counts up from "0" within each group.
            JToken readOrder16BitToken = new JObject();
            // Translate runs once, here at construction, so later language changes do not affect
            // the stored label.
            readOrder16BitToken["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.16BitByteOrder}");
            JArray readOrder16BitArray = new JArray();
            // For the byte-order and encoding choices, Name is Code, a hyphen, then Value. For
            // example, Code "0" and Value "21" give "0-21".
            JToken ab21Token = new JObject();
            ab21Token["Name"] = "0-21";
            ab21Token["Code"] = "0";
            ab21Token["Value"] = "21";
            readOrder16BitArray.Add(ab21Token);
            JToken ab12Token = new JObject();
            ab12Token["Name"] = "1-12";
            ab12Token["Code"] = "1";
            ab12Token["Value"] = "12";
            readOrder16BitArray.Add(ab12Token);
            readOrder16BitToken["Value"] = readOrder16BitArray;
            PropertyList.Add(readOrder16BitToken);
            JToken readOrder32BitToken = new JObject();
            readOrder32BitToken["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.32BitByteOrder}");
            // Four 32-bit choices with Codes "0" to "3". For example, Code "2" pairs with Value
            // "2143", giving Name "2-2143".
            JArray readOrder32BitArray = new JArray();
            JToken abcd4321Token = new JObject();
            abcd4321Token["Name"] = "0-4321";
            abcd4321Token["Code"] = "0";
            abcd4321Token["Value"] = "4321";
            readOrder32BitArray.Add(abcd4321Token);
            JToken badc3412Token = new JObject();
            badc3412Token["Name"] = "1-3412";
            badc3412Token["Code"] = "1";
            badc3412Token["Value"] = "3412";
            readOrder32BitArray.Add(badc3412Token);
            JToken cdab2143Token = new JObject();
            cdab2143Token["Name"] = "2-2143";
            cdab2143Token["Code"] = "2";
            cdab2143Token["Value"] = "2143";
            readOrder32BitArray.Add(cdab2143Token);
            JToken dcba1234Token = new JObject();
            dcba1234Token["Name"] = "3-1234";
            dcba1234Token["Code"] = "3";
            dcba1234Token["Value"] = "1234";
            readOrder32BitArray.Add(dcba1234Token);
            readOrder32BitToken["Value"] = readOrder32BitArray;
            PropertyList.Add(readOrder32BitToken);
            JToken readOrder64BitToken = new JObject();
            readOrder64BitToken["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.64BitByteOrder}");
            // Eight 64-bit choices with Codes "0" to "7". Each Value is two four-digit groups
            // joined by an underscore. For example, Code "4" pairs with "4321_8765", giving Name
            // "4-4321_8765".
            JArray readOrder64BitArray = new JArray();
            JToken abcdefgh87654321Token = new JObject();
            abcdefgh87654321Token["Name"] = "0-8765_4321";
            abcdefgh87654321Token["Code"] = "0";
            abcdefgh87654321Token["Value"] = "8765_4321";
            readOrder64BitArray.Add(abcdefgh87654321Token);
            JToken badcfehg78563412Token = new JObject();
            badcfehg78563412Token["Name"] = "1-7856_3412";
            badcfehg78563412Token["Code"] = "1";
            badcfehg78563412Token["Value"] = "7856_3412";
            readOrder64BitArray.Add(badcfehg78563412Token);
            JToken cdabghef65872143Token = new JObject();
            cdabghef65872143Token["Name"] = "2-6587_2143";
            cdabghef65872143Token["Code"] = "2";
            cdabghef65872143Token["Value"] = "6587_2143";
            readOrder64BitArray.Add(cdabghef65872143Token);
            JToken dcbahgfe56781234Token = new JObject();
            dcbahgfe56781234Token["Name"] = "3-5678_1234";
            dcbahgfe56781234Token["Code"] = "3";
            dcbahgfe56781234Token["Value"] = "5678_1234";
            readOrder64BitArray.Add(dcbahgfe56781234Token);
            JToken efghabcd43218765Token = new JObject();
            efghabcd43218765Token["Name"] = "4-4321_8765";
            efghabcd43218765Token["Code"] = "4";
            efghabcd43218765Token["Value"] = "4321_8765";
            readOrder64BitArray.Add(efghabcd43218765Token);
            JToken fehgbadc34127856Token = new JObject();
            fehgbadc34127856Token["Name"] = "5-3412_7856";
            fehgbadc34127856Token["Code"] = "5";
            fehgbadc34127856Token["Value"] = "3412_7856";
            readOrder64BitArray.Add(fehgbadc34127856Token);
            JToken ghefcdab21436587Token = new JObject();
            ghefcdab21436587Token["Name"] = "6-2143_6587";
            ghefcdab21436587Token["Code"] = "6";
            ghefcdab21436587Token["Value"] = "2143_6587";
            readOrder64BitArray.Add(ghefcdab21436587Token);
            JToken hgfedcba12345678Token = new JObject();
            hgfedcba12345678Token["Name"] = "7-1234_5678";
            hgfedcba12345678Token["Code"] = "7";
            hgfedcba12345678Token["Value"] = "1234_5678";
            readOrder64BitArray.Add(hgfedcba12345678Token);
            readOrder64BitToken["Value"] = readOrder64BitArray;
            PropertyList.Add(readOrder64BitToken);
            // Offers the same two choices as the 16-bit group, built as separate objects. Codes
            // repeat across groups, so a Code identifies a choice only within its own group.
            JToken readOrderStringToken = new JObject();
            readOrderStringToken["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.StringByteOrder}");
            JArray readOrderStringArray = new JArray();
            JToken ab21Token2 = new JObject();
            ab21Token2["Name"] = "0-21";
            ab21Token2["Code"] = "0";
            ab21Token2["Value"] = "21";
            readOrderStringArray.Add(ab21Token2);
            JToken ab12Token2 = new JObject();
            ab12Token2["Name"] = "1-12";
            ab12Token2["Code"] = "1";
            ab12Token2["Value"] = "12";
            readOrderStringArray.Add(ab12Token2);
            readOrderStringToken["Value"] = readOrderStringArray;
            PropertyList.Add(readOrderStringToken);
            JToken readStringEncodingToken = new JObject();
            readStringEncodingToken["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.StringEncodingFormat}");
            // Three encoding choices, GBK, UTF8 and UNICODE, with Codes "0" to "2".
            JArray readStringEncodingArray = new JArray();
            JToken gbk0Token = new JObject();
            gbk0Token["Name"] = "0-GBK";
            gbk0Token["Code"] = "0";
            gbk0Token["Value"] = "GBK";
            readStringEncodingArray.Add(gbk0Token);
            JToken utf81Token = new JObject();
            utf81Token["Name"] = "1-UTF8";
            utf81Token["Code"] = "1";
            utf81Token["Value"] = "UTF8";
            readStringEncodingArray.Add(utf81Token);
            JToken unicode2Token = new JObject();
            unicode2Token["Name"] = "2-UNICODE";
            unicode2Token["Code"] = "2";
            unicode2Token["Value"] = "UNICODE";
            readStringEncodingArray.Add(unicode2Token);
            readStringEncodingToken["Value"] = readStringEncodingArray;
            PropertyList.Add(readStringEncodingToken);
            JToken writeSingleCoilCodeToken = new JObject();
            writeSingleCoilCodeToken["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.WriteASingleCoilFunctionCode}");
            // Offers the Modbus function codes 5 (write single coil) and 15 (write multiple
            // coils). Here Name, Code and Value are all the same number, with no prefix.
            JArray writeSingleCoilCodeArray = new JArray();
            JToken code5Token = new JObject();
            code5Token["Name"] = "5";
            code5Token["Code"] = "5";
            code5Token["Value"] = "5";
            writeSingleCoilCodeArray.Add(code5Token);
            JToken code15Token = new JObject();
            code15Token["Name"] = "15";
            code15Token["Code"] = "15";
            code15Token["Value"] = "15";
            writeSingleCoilCodeArray.Add(code15Token);
            writeSingleCoilCodeToken["Value"] = writeSingleCoilCodeArray;
            PropertyList.Add(writeSingleCoilCodeToken);
            JToken writeSingleHoldCodeToken = new JObject();
            writeSingleHoldCodeToken["Name"] = LanguageHelper.Translate("${ModBus.Config.ModBus.FunctionCode.WriteASingleHoldFunctionCode}");
            // Offers the Modbus function codes 6 (write single register) and 16 (write multiple
            // registers), again with identical Name, Code and Value.
            JArray writeSingleHoldCodeArray = new JArray();
            JToken code6Token = new JObject();
            code6Token["Name"] = "6";
            code6Token["Code"] = "6";
            code6Token["Value"] = "6";
            writeSingleHoldCodeArray.Add(code6Token);
            JToken code16Token = new JObject();
            code16Token["Name"] = "16";
            code16Token["Code"] = "16";
            code16Token["Value"] = "16";
            writeSingleHoldCodeArray.Add(code16Token);
            writeSingleHoldCodeToken["Value"] = writeSingleHoldCodeArray;
            // This is the last of the seven groups, so index 6 of the list GetPropertyList
            // returns.
            PropertyList.Add(writeSingleHoldCodeToken);
        }

    }
}
