/*
 * Supplies the file-type choices for CSV import and export. The constructor builds two lists
 * holding the same two JObjects. GetFileTypeList chooses a list by an exact "Import" or "Export"
 * argument and returns deep copies of its entries.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ModBusCSVFileTypeConfigService", Type = typeof(IModBusCSVFileTypeConfigService))]
    public class ModBusCSVFileTypeConfigServiceImpl : IModBusCSVFileTypeConfigService
    {
        private static ILogger log = NLog.LogManager.GetCurrentClassLogger();
        private List<JToken> ImportFileTypeList;
        private List<JToken> ExportFileTypeList;
        
        /// <summary>
        /// Anything other than exactly "Export" or "Import", including null or a different case,
        /// returns an empty array rather than null. The two checks are separate if statements, but
        /// no argument can pass both.
        /// </summary>
        public JArray GetFileTypeList(string param)
        {
            log.Debug("获取ModBusCSV文件类型列表...");
            JArray jArray = new JArray();
            if(param == "Export")
            {
                foreach (JToken jToken in ExportFileTypeList)
                {
                    // Deep copies matter here because both lists hold the very same JObject
                    // instances, so editing a stored entry would change both lists.
                    jArray.Add(jToken.DeepClone());
                }
            }
            if (param == "Import")
            {
                foreach (JToken jToken in ImportFileTypeList)
                {
                    jArray.Add(jToken.DeepClone());
                }
            }
            log.Debug("获取完成");
            return jArray;
        }

        public ModBusCSVFileTypeConfigServiceImpl()
        {
            InitFileTypeList();
        }

        private void InitFileTypeList()
        {
            // Each of these two objects is added to both lists below; Name and Value are equal in
            // each of them.
            JToken mcgsProType = new JObject();
            mcgsProType["Name"] = "MCGSPro";
            mcgsProType["Value"] = "MCGSPro";
            JToken modbusType = new JObject();
            modbusType["Name"] = "Modbus";
            modbusType["Value"] = "Modbus";
            ImportFileTypeList = new List<JToken>();
            ImportFileTypeList.Add(mcgsProType);
            ImportFileTypeList.Add(modbusType);
            ExportFileTypeList = new List<JToken>();
            ExportFileTypeList.Add(mcgsProType);
            ExportFileTypeList.Add(modbusType);
        }
    }
}
