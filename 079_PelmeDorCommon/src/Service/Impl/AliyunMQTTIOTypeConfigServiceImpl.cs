/*
 * Provides the two IO types as a lazily built in-memory list of JSON entries. Each entry holds a
 * translated Name, a numeric code in Value, an access mode code in AMValue and an OrderNumber.
 * Every public method first builds the list if it is null or empty. It then returns deep clones,
 * either the whole list or the first entry whose Value or AMValue equals the argument.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using TorvoLin;
using TorvoLin.Common.TATK;
using Newtonsoft.Json.Linq;
using NLog;
using System.Data.Common;


namespace PelmeDor.Common.Service.Impl
{
    [AppService(
        Name = "AliyunMQTTIOTypeConfigService",
        Type = typeof(IAliyunMQTTIOTypeConfigService))]
    public class AliyunMQTTIOTypeConfigServiceImpl : IAliyunMQTTIOTypeConfigService                
    {
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// Filled by InitIOTypeList on first use and reused afterwards, so the translated names are
        /// taken from the language helper at that first call.
        /// </summary>
        private List<JToken> IOTypeList;

        public JArray GetIOTypeList()
        {
            if (IOTypeList == null || IOTypeList.Count < 1) 
            {
                InitIOTypeList();
            }

            JArray list = new JArray();

            foreach (JToken io in IOTypeList)
            {
                // Callers get copies, so editing a returned entry never changes the cached list.
                JToken newIO = io.DeepClone();
                list.Add(newIO);
            }

            return list;
        }

        public JToken GetIOTypeByValue(string param) 
        {
            if (IOTypeList == null || IOTypeList.Count < 1)
            {
                InitIOTypeList();
            }

            JToken returnIO = null;

            foreach (JToken io in IOTypeList)
            {
                string value = io.Value<string>("Value");

                // This is an ordinal string comparison, so "0" matches but " 0" or a null argument
                // does not, and no match returns null.
                if (value == param)
                {
                    returnIO = io.DeepClone();
                    break;
                }
            }

            return returnIO;
        }

        public JToken GetIOTypeByAMValue(string param)
        {
            if (IOTypeList == null || IOTypeList.Count < 1)
            {
                InitIOTypeList();
            }

            JToken returnIO = null;

            foreach (JToken io in IOTypeList)
            {
                string amValue = io.Value<string>("AMValue");

                // Only "r" and "rw" can match; for example, "rw" returns a clone of the entry
                // whose Value is "1".
                if (amValue == param)
                {
                    returnIO = io.DeepClone();
                    break;
                }
            }

            return returnIO;
        }
        
        private void InitIOTypeList() 
        {
            string readonlyString = LanguageHelper.Translate("${MQTT.IOType.ReadOnly}");
            string writeonlyString = LanguageHelper.Translate("${MQTT.IOType.WriteOnly}");

            // The list is replaced rather than appended to, so a rebuild cannot create duplicate
            // entries.
            IOTypeList = new List<JToken>();

            JToken readOnly = new JObject();
            readOnly["Name"] = readonlyString;
            readOnly["Value"] = "0";
            readOnly["AMValue"] = "r";
            readOnly["OrderNumber"] = 0;

            IOTypeList.Add(readOnly);

            JToken writeOnly = new JObject();
            writeOnly["Name"] = writeonlyString;
            // This entry pairs Value "1" with AMValue "rw" and OrderNumber 1.
            writeOnly["Value"] = "1";
            writeOnly["AMValue"] = "rw";
            writeOnly["OrderNumber"] = 1;

            IOTypeList.Add(writeOnly);
        }    
    }
}
