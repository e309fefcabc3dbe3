/*
 * Serves the CSV file types offered for import or for export, as Name/Value JSON objects. The
 * constructor builds both lists once: import holds only MCGSPro, and export holds MCGSPro and
 * Modbus, with the same MCGSPro object placed in both lists. GetFileTypeList picks a list by its
 * argument and returns deep copies, so callers cannot alter the shared entries.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using LogManager = NLog.LogManager;
using Logger = NLog.Logger;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSCSVFileTypeConfigService", Type = typeof(IMBSCSVFileTypeConfigService))]
    public class MBSCSVFileTypeConfigServiceImpl : IMBSCSVFileTypeConfigService
    {
        private List<JToken> ImportFileTypeList;
        private List<JToken> ExportFileTypeList;

        public JArray GetFileTypeList(string param)
        {
            log.Debug("获取MBSCSV文件类型列表...");
            JArray returnArray = new JArray();
            // The match is exact and case-sensitive. Any other value, including null, skips both
            // branches and yields an empty array; for example, "export" returns [].
            if ("Export".Equals(param))
            {
                foreach(JToken item in ExportFileTypeList)
                {
                    // Cloning keeps the caller's edits out of the stored list and out of the
                    // MCGSPro object that both lists share.
                    JToken newItem = item.DeepClone();
                    returnArray.Add(newItem);
                }
            }
            if ("Import".Equals(param))
            {
                foreach (JToken item in ImportFileTypeList)
                {
                    JToken newItem = item.DeepClone();
                    returnArray.Add(newItem);
                }
            }
            log.Debug("获取完成");
            return returnArray;
        }

        public MBSCSVFileTypeConfigServiceImpl()
        {
            InitFileTypeList();
        }

        private void InitFileTypeList()
        {
            JToken mcgsProToken = new JObject();
            mcgsProToken["Name"] = "MCGSPro";
            mcgsProToken["Value"] = "MCGSPro";
            JToken modbusToken = new JObject();
            modbusToken["Name"] = "Modbus";
            modbusToken["Value"] = "Modbus";
            ImportFileTypeList = new List<JToken>();
            ImportFileTypeList.Add(mcgsProToken);
            ExportFileTypeList = new List<JToken>();
            ExportFileTypeList.Add(mcgsProToken);
            ExportFileTypeList.Add(modbusToken);
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
