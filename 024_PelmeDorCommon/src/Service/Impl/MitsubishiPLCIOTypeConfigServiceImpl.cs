/*
 * Records which read/write access kinds each storage area allows, keyed by area letter. Each kind
 * is returned as a JSON entry with a translated display name and a code value, "0" for read-only
 * and "1" for write-only. The constructor creates the dictionary and then fills it: the read-only
 * list for X, and the two-entry list for Y, M and D. Getters return deep clones, or null when
 * nothing matches.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MitsubishiPLCIOTypeConfigService", Type = typeof(IMitsubishiPLCIOTypeConfigService))]
    public class MitsubishiPLCIOTypeConfigServiceImpl : IMitsubishiPLCIOTypeConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Y, M and D point to the same list instance, so changing one in place would change all
        /// three; the getters clone entries so callers never receive the shared objects.
        /// </summary>
        private Dictionary<string, List<JToken>> IOTypeDic = null;

        public JArray GetIOTypeList(string param)
        {
            log.Debug("获取三菱PLC读写类型列表...");

            JArray ioTypeJArray = null;

            List<JToken> tempIOTypeList = null;

            // An unknown area leaves the list null and the method returns null; a null param makes
            // TryGetValue throw ArgumentNullException.
            IOTypeDic.TryGetValue(param, out tempIOTypeList);

            if (tempIOTypeList != null && tempIOTypeList.Count > 0)
            {
                ioTypeJArray = new JArray();

                foreach (JToken tempJT in tempIOTypeList)
                {
                    JToken tempJToken = tempJT.DeepClone();

                    ioTypeJArray.Add(tempJToken);
                }

            }


            log.Debug("获取完成");

            if (ioTypeJArray != null && ioTypeJArray.Count > 0)
            {
                return ioTypeJArray;
            }
            else
            {
                return null;
            }
        }

        public JToken GetIOTypeByValue(JToken param)
        {
            log.Debug("获取三菱PLC读写类型...");

            JToken IOTypeJToken = null;

            string StorageArea = param.Value<string>("StorageArea");
            string IOType = param.Value<string>("IOType");

            List<JToken> tempIOTypeList = null;

            IOTypeDic.TryGetValue(StorageArea, out tempIOTypeList);

            if (tempIOTypeList != null && tempIOTypeList.Count > 0)
            {
                foreach (JToken tempJT in tempIOTypeList)
                {
                    // Matches on the code value, not the display name. {StorageArea:"X",
                    // IOType:"1"} finds nothing and returns null, since X offers only "0", while
                    // the same request for "Y" returns the write-only entry.
                    string tempValue = tempJT.Value<string>("Value");

                    if (tempValue == IOType)
                    {
                        IOTypeJToken = tempJT.DeepClone();
                        break;
                    }
                }
            }

            log.Debug("获取完成");

            return IOTypeJToken;
        }

        public MitsubishiPLCIOTypeConfigServiceImpl()
        {
            InitIOTypeList();
        }

        private void InitIOTypeList()
        {
            // Must be created before the two fill methods run. Dictionary.Add throws on a
            // duplicate key, so each area letter may be added by only one of them.
            IOTypeDic = new Dictionary<string, List<JToken>>();

            InitReadOnlyIOTypeService();
            InitNormalIOTypeService();
        }

        private void InitReadOnlyIOTypeService()
        {
            // Display names are translated once, at construction, so they reflect whatever the
            // translation returns at that time.
            string ReadOnlyText = TATKConfiguration.LanguageHelper.Translate("${PLC.IOType.ReadOnly}");

            List<JToken> readOnlyIOTypeList = new List<JToken>();
            JToken readonlyJT = new JObject();
            readonlyJT["Name"] = ReadOnlyText;
            readonlyJT["Value"] = "0";
            readonlyJT["OrderNumber"] = 0;
            readOnlyIOTypeList.Add(readonlyJT);

            IOTypeDic.Add("X", readOnlyIOTypeList);

        }

        private void InitNormalIOTypeService()
        {

            string ReadOnlyText = TATKConfiguration.LanguageHelper.Translate("${PLC.IOType.ReadOnly}");
            string writeOnlyText = TATKConfiguration.LanguageHelper.Translate("${PLC.IOType.WriteOnly}");

            List<JToken> normalIOTypeList = new List<JToken>();
            JToken readonlyJT = new JObject();
            readonlyJT["Name"] = ReadOnlyText;
            readonlyJT["Value"] = "0";
            readonlyJT["OrderNumber"] = 0;
            normalIOTypeList.Add(readonlyJT);

            JToken writeonlyJT = new JObject();
            writeonlyJT["Name"] = writeOnlyText;
            writeonlyJT["Value"] = "1";
            writeonlyJT["OrderNumber"] = 1;
            normalIOTypeList.Add(writeonlyJT);

            IOTypeDic.Add("Y", normalIOTypeList);
            IOTypeDic.Add("M", normalIOTypeList);
            IOTypeDic.Add("D", normalIOTypeList);
        }


    }
}
