/*
 * Builds a catalog of five configurable properties once, in the constructor: the 16-bit, 32-bit,
 * 64-bit and string byte orders, and the string encoding. Each property is a JSON object whose
 * Name is a translated label from the statically imported LanguageHelper and whose Value is an
 * array of options. GetPropertyList returns deep copies of all five, so callers can edit the
 * nested option arrays without touching the stored catalog. The labels are translated at
 * construction and stay fixed after that.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSPropertyConfigService", Type = typeof(IMBSPropertyConfigService))]
    public class MBSPropertyConfigServiceImpl : IMBSPropertyConfigService
    {
        /// <summary>
        /// The order of the entries here is the order callers receive: 16-bit, 32-bit, 64-bit,
        /// string byte order, then encoding.
        /// </summary>
        private List<JToken> PropertyList;
        
        public JArray GetPropertyList()
        {
            JArray returnArray = new JArray();
            // DeepClone also copies the nested option arrays, so nothing returned shares objects
            // with PropertyList.
            foreach(JToken item in PropertyList)
            {
                JToken newItem = item.DeepClone();
                returnArray.Add(newItem);
            }
            return returnArray;
        }

        /// <summary>
        /// Translate is called while the catalog is built here, so constructing this service
        /// depends on LanguageHelper being ready.
        /// </summary>
        public MBSPropertyConfigServiceImpl()
        {
            InitMBSPropertyList();
        }

        private void InitMBSPropertyList()
        {
            // Every option follows one pattern. Code is its position in the array as a string
            // starting at "0", Value is the setting itself, and Name joins the two with a hyphen;
            // for example, Code "2" and Value "2143" give Name "2-2143".
            PropertyList = new List<JToken>();

            // Each property token gets its translated Name before its options, and the translation
            // key identifies which property it is.
            JToken readOrder16BitToken = new JObject();
            readOrder16BitToken["Name"] = LanguageHelper.Translate("${MBS.Config.Property.16BitByteOrder}");
            JArray readOrder16BitArray = new JArray();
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
            // The option array becomes the property's Value, so a reader takes the label from Name
            // and the choices from Value.
            readOrder16BitToken["Value"] = readOrder16BitArray;
            PropertyList.Add(readOrder16BitToken);

            JToken readOrder32BitToken = new JObject();
            readOrder32BitToken["Name"] = LanguageHelper.Translate("${MBS.Config.Property.32BitByteOrder}");
            // The 32-bit group has four options. Code follows the array index, so Code "3" is the
            // last option, with Value "1234".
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
            // This group has eight options, with Codes "0" to "7". Their Values separate two
            // four-digit halves with an underscore, and the Name keeps that underscore, as in
            // "5-3412_7856".
            readOrder64BitToken["Name"] = LanguageHelper.Translate("${MBS.Config.Property.64BitByteOrder}");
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
            JToken feghbadc34127856Token = new JObject();
            feghbadc34127856Token["Name"] = "5-3412_7856";
            feghbadc34127856Token["Code"] = "5";
            feghbadc34127856Token["Value"] = "3412_7856";
            readOrder64BitArray.Add(feghbadc34127856Token);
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

            // This group has the same options as the 16-bit group, built as separate tokens with
            // identical contents.
            JToken readOrderStringToken = new JObject();
            readOrderStringToken["Name"] = LanguageHelper.Translate("${MBS.Config.Property.StringByteOrder}");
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
            // The encoding options are names rather than digit orders: GBK, UTF8 and UNICODE, with
            // Codes "0", "1" and "2".
            readStringEncodingToken["Name"] = LanguageHelper.Translate("${MBS.Config.Property.StringEncodingFormat}");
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
            JToken unicode0Token = new JObject();
            unicode0Token["Name"] = "2-UNICODE";
            unicode0Token["Code"] = "2";
            unicode0Token["Value"] = "UNICODE";
            readStringEncodingArray.Add(unicode0Token); 
            readStringEncodingToken["Value"] = readStringEncodingArray;
            // The encoding group is added last, so it is the fifth and final entry that
            // GetPropertyList returns.
            PropertyList.Add(readStringEncodingToken);
        }
    }
}
