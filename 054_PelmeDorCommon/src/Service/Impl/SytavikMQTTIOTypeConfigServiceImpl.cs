/*
 * Serves a fixed table of three MQTT I/O access types. Each entry is a JSON object with a
 * translated display Name, an enum Value, a short TMValue code and an OrderNumber. The constructor
 * builds the table once. Lookups scan it in insertion order and hand back deep copies, so callers
 * can edit results without touching the shared list.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(
       Name = "SytavikMQTTIOTypeConfigService",
       Type = typeof(ISytavikMQTTIOTypeConfigService)
   )]
    public class SytavikMQTTIOTypeConfigServiceImpl : ISytavikMQTTIOTypeConfigService
    {
        /// <summary>
        /// Built by InitIOTypeList in the order read-only, write-only, read-and-write, and only
        /// read afterwards.
        /// </summary>
        private List<JToken> IOTypeList;

        public JArray GetIOTypeList()
        {
            JArray newIOTypeList = new JArray();
            // Each entry is cloned, so edits to the returned array leave IOTypeList unchanged.
            foreach (JToken ioType in IOTypeList)
            {
                JToken IOTypeCopy = ioType.DeepClone();
                newIOTypeList.Add(IOTypeCopy);
            }
            return newIOTypeList;
        }

        public JToken GetIOTypeByValue(string param)
        {
            // Rebuilds the table if it is null or empty before searching; the other two getters do
            // not make this check.
            if (IOTypeList == null || IOTypeList.Count < 1)
            {
                InitIOTypeList();
            }
            JToken searchResult = null;
            foreach (JToken ioType in IOTypeList)
            {
                // Value<string> reads the Value field as text, so param must match its string
                // form; the first match wins and no match returns null.
                string value = ioType.Value<string>("Value");
                if (value == param)
                {
                    searchResult = ioType.DeepClone();
                    break;
                }
            }
            return searchResult;
        }

        public JToken GetIOTypeByTMValue(string param)
        {
            JToken searchResult = null;
            foreach (JToken ioType in IOTypeList)
            {
                // Maps a short code back to its entry, so "rw" gives the read-and-write object;
                // matching is case-sensitive and an unknown code returns null.
                string value = ioType.Value<string>("TMValue");
                if (value == param)
                {
                    searchResult = ioType.DeepClone();
                    break;
                }
            }
            return searchResult;
        }

        public SytavikMQTTIOTypeConfigServiceImpl()
        {
            InitIOTypeList();
        }

        private void InitIOTypeList()
        {
            // Display names come from these language keys, while Value, TMValue and OrderNumber
            // stay fixed.
            string readOnly = LanguageHelper.Translate("${MQTT.Sytavik.IOType.ReadOnly}");
            string writeOnly = LanguageHelper.Translate("${MQTT.Sytavik.IOType.WriteOnly}");
            string readAndWrite = LanguageHelper.Translate("${MQTT.Sytavik.IOType.ReadAndWrite}");
            IOTypeList = new List<JToken>();
            JToken readOnlyConfig = new JObject();
            readOnlyConfig["Name"] = readOnly;
            readOnlyConfig["Value"] = SytavikMQTTIOTypeEnum.ReadOnly;
            readOnlyConfig["TMValue"] = "r";
            readOnlyConfig["OrderNumber"] = 0;
            IOTypeList.Add(readOnlyConfig);

            JToken writeOnlyConfig = new JObject();
            writeOnlyConfig["Name"] = writeOnly;
            writeOnlyConfig["Value"] = SytavikMQTTIOTypeEnum.WriteOnly;
            writeOnlyConfig["TMValue"] = "w";
            writeOnlyConfig["OrderNumber"] = 1;
            IOTypeList.Add(writeOnlyConfig);

            JToken readAndWriteConfig = new JObject();
            readAndWriteConfig["Name"] = readAndWrite;
            readAndWriteConfig["Value"] = SytavikMQTTIOTypeEnum.ReadAndWrite;
            readAndWriteConfig["TMValue"] = "rw";
            readAndWriteConfig["OrderNumber"] = 2;
            IOTypeList.Add(readAndWriteConfig);
        }
    }
}
