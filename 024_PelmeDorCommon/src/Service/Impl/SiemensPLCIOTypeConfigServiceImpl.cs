/*
 * Tells which read/write modes each Siemens PLC storage area allows, keyed by storage area rather
 * than by prefix name. The constructor fills the table, taking display names from the language
 * helper's translations at that moment. Both lookups read the table and return deep clones.
 */
using System;
using System.Collections.Generic;
using NLog;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "SiemensPLCIOTypeConfigService", Type = typeof(ISiemensPLCIOTypeConfigService))]
    public class SiemensPLCIOTypeConfigServiceImpl : ISiemensPLCIOTypeConfigService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// I, AI, T and C share one list holding only the read entry (Value "0"). Q, AQ, M, S, SM
        /// and V share a second list with read "0" and write "1". Because several keys point to the
        /// same list, the lookups clone before returning.
        /// </summary>
        Dictionary<String, List<JToken>> IOTypeDic;

        public JArray GetIOTypeList(string param) {
            log.Debug("获取西门子PLC读写类型列表...");
            JArray array = null;

            List<JToken> ioTypeList = null;

            // A null param throws, because the dictionary rejects null keys. An area with no
            // entry, such as "MB", returns null rather than an empty array.
            IOTypeDic.TryGetValue(param, out ioTypeList);

            if (ioTypeList != null && ioTypeList.Count > 0) {
                array = new JArray();

                foreach (JToken value in ioTypeList) {
                    var newValue = value.DeepClone();
                    array.Add(newValue);
                }
            }

            log.Debug("获取完成");

            if (array != null && array.Count > 0)
            {
                return array;
            }

            return null;

        }


        public JToken GetIOTypeByValue(JToken param) {

            log.Debug("获取西门子PLC读写类型...");

            JToken result = null;

            String storageArea = param.Value<String>("StorageArea");
            String ioType = param.Value<String>("IOType");

            List<JToken> ioTypeList = null;
            IOTypeDic.TryGetValue(storageArea, out ioTypeList);

            if (ioTypeList != null && ioTypeList.Count > 0)
            {
                foreach (JToken value in ioTypeList)
                {
                    String v = value.Value<String>("Value");
                    if (v == ioType)
                    {
                        result = value.DeepClone();
                        break;
                    }
                }
            }

            log.Debug("获取完成");

            return result;
        }


        public SiemensPLCIOTypeConfigServiceImpl() {
            InitIOTypeList();
        }

        /// <summary>
        /// The dictionary must exist before the two fill methods run. Their key sets must not
        /// overlap, because Dictionary.Add throws on a duplicate key.
        /// </summary>
        void InitIOTypeList() {
            IOTypeDic = new Dictionary<string, List<JToken>>();
            InitReadOnlyIOTypeService();
            InitNormalIOTypeService();
        }

        void InitReadOnlyIOTypeService() {
            // Names are translated once here, when the service is constructed, and stored as plain
            // strings.
            String readOnlyString = TATKConfiguration.LanguageHelper.Translate("${PLC.IOType.ReadOnly}");
            List<JToken> ioTypeList = new List<JToken>();
            JToken read = new JObject();
            read["Name"] = readOnlyString;
            read["Value"] = "0";
            read["OrderNumber"] = 0;

            ioTypeList.Add(read);

            IOTypeDic.Add("I", ioTypeList);
            IOTypeDic.Add("AI", ioTypeList);
            IOTypeDic.Add("T", ioTypeList);
            IOTypeDic.Add("C", ioTypeList);
        }


        void InitNormalIOTypeService() {
            String readOnlyString = TATKConfiguration.LanguageHelper.Translate("${PLC.IOType.ReadOnly}");
            String writeOnlyStirng = TATKConfiguration.LanguageHelper.Translate("${PLC.IOType.WriteOnly}");
            List<JToken> ioTypeList = new List<JToken>();

            JToken read = new JObject();
            read["Name"] = readOnlyString;
            read["Value"] = "0";
            read["OrderNumber"] = 0;

            ioTypeList.Add(read);

            JToken write = new JObject();
            write["Name"] = writeOnlyStirng;
            write["Value"] = "1";
            write["OrderNumber"] = 1;

            ioTypeList.Add(write);

            IOTypeDic.Add("Q", ioTypeList);
            IOTypeDic.Add("AQ", ioTypeList);
            IOTypeDic.Add("M", ioTypeList);
            IOTypeDic.Add("S", ioTypeList);
            IOTypeDic.Add("SM", ioTypeList);
            IOTypeDic.Add("V", ioTypeList);
        }
    }
}
