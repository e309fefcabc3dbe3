/*
 * Provides a fixed, translated list of MQTT IO types. The constructor builds two entries, with
 * Value "0" and "1", once per instance. The getters hand out deep copies, so changes to a returned
 * object do not reach the stored list.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MQTTIOTypeConfigService", Type = typeof(IMQTTIOTypeConfigService))]
    public class MQTTIOTypeConfigServiceImpl : IMQTTIOTypeConfigService
    {
        /// <summary>
        /// Filled only by InitIOTypeList in the constructor, and not changed afterwards by this
        /// class.
        /// </summary>
        private List<JToken> IOTypeList;

        public JArray GetIOTypeList()
        {
            //将列表转化为数组
            JArray temp = new JArray();
            foreach (var iotype in IOTypeList)
            {
                var iotypeCopy = iotype.DeepClone();
                temp.Add(iotypeCopy);
            }

            return temp;
        }

        public JToken GetIOTypeByValue(string param)
        {
            JToken result = null;
            foreach (var iotype in IOTypeList)
            {
                var value = iotype.Value<string>("Value");
                // This is an exact, case-sensitive string match, and the first match wins. Null
                // matches nothing, because every entry has a Value.
                if (value == param)
                {
                    result = iotype.DeepClone();
                    break;
                }
            }

            return result;
        }

        public MQTTIOTypeConfigServiceImpl()
        {
            //初始化IOType的列表
            InitIOTypeList();
        }

        private void InitIOTypeList()
        {
            //初始化列表
            IOTypeList = new List<JToken>();
            //只读
            var name1 = TATKConfiguration.LanguageHelper.Translate("${MQTT.IOType.ReadOnly}");
            // 只写
            var name2 = TATKConfiguration.LanguageHelper.Translate("${MQTT.IOType.WriteOnly}");
            // Each entry carries the translated Name, the string Value used for lookup, and an
            // OrderNumber equal to its position in the list.
            JToken iotype1 = new JObject();
            iotype1["Name"] = name1;
            iotype1["Value"] = "0";
            iotype1["OrderNumber"] = 0;
            IOTypeList.Add(iotype1);

            JToken iotype2 = new JObject();
            iotype2["Name"] = name2;
            iotype2["Value"] = "1";
            iotype2["OrderNumber"] = 1;
            IOTypeList.Add(iotype2);
        }
    }
}
