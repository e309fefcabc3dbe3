/*
 * Provides the two I/O access types: read-only with Value "0" and read-write with Value "1". Their
 * display names come from the injected language helper. The list is built lazily by whichever
 * public method runs first and is then reused, so the names are translated once per instance.
 * GetIOTypeList returns copies of both entries, and GetIOTypeByValue returns a copy of the entry
 * whose Value matches.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using TorvoLin;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSIOTypeConfigService", Type = typeof(IMBSIOTypeConfigService))]
    public class MBSIOTypeConfigServiceImpl : IMBSIOTypeConfigService
    {
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        private List<JToken> IOTypeList;

        public JArray GetIOTypeList()
        {
            log.Debug("获取MBS读写类型列表...");
            // The list is built here rather than in the constructor, so LanguageHelper is used
            // only when a public method is called on the finished instance.
            if(IOTypeList == null || IOTypeList.Count < 1)
            {
                InitIOTypeList();
            }
            JArray returnArray = null;
            if(IOTypeList != null && IOTypeList.Count > 0)
            {
                returnArray = new JArray();
                foreach(JToken item in IOTypeList)
                {
                    JToken newItem = item.DeepClone();
                    returnArray.Add(newItem);
                }
            }
            
            log.Debug("获取完成");
            return returnArray;
        }

        public JToken GetIOTypeByValue(string param)
        {
            log.Debug("获取MBS读写类型...");
            if (IOTypeList == null || IOTypeList.Count < 1)
            {
                InitIOTypeList();
            }
            JToken findResult = null;
            if (IOTypeList != null && IOTypeList.Count > 0)
            {
                foreach(JToken item in IOTypeList)
                {
                    string value = item.Value<string>("Value");
                    // This is an exact string match: "1" returns the read-write entry, while "01"
                    // or a null param returns null.
                    if(param == value)
                    {
                        findResult = item.DeepClone();
                        break;
                    }
                }
            }
            log.Debug("获取完成");
            return findResult;
        }

        private void InitIOTypeList()
        {
            // The translation keys are resolved when the list is built, and the names are cached
            // afterwards, so a later language change does not refresh them.
            string readOnlyString = LanguageHelper.Translate("${MBS.Config.IOType.ReadOnly}");
            string readAndWriteString = LanguageHelper.Translate("${MBS.Config.IOType.ReadAndWrite}");

            IOTypeList = new List<JToken>();

            JToken readOnlyToken = new JObject();
            readOnlyToken["Name"] = readOnlyString;
            readOnlyToken["Value"] = "0";
            readOnlyToken["OrderNumber"] = 0;
            IOTypeList.Add(readOnlyToken);

            JToken readAndWriteToken = new JObject();
            readAndWriteToken["Name"] = readAndWriteString;
            readAndWriteToken["Value"] = "1";
            readAndWriteToken["OrderNumber"] = 1;
            IOTypeList.Add(readAndWriteToken);
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
