/*
 * Exposes the IO type lookups under /Config/MQTT/Aliyun: the full list, a lookup by Value and a
 * lookup by AMValue. Each route passes its parameter unchanged to the injected IO type config
 * service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Data.Common;
using System.Data.Linq;
using PelmeDor.Common.Service;


namespace PelmeDor.Common.Controller
{
    [AppController("/Config/MQTT/Aliyun")]
    public class AliyunMQTTIOTypeConfigController
    {
        [AppResource("AliyunMQTTIOTypeConfigService")]
        public IAliyunMQTTIOTypeConfigService IOTypeService;

        [AppUri("GetIOTypeList")]
        public JArray GetIOTypeList()
        {
            return IOTypeService.GetIOTypeList();
        }
        [AppUri("GetIOTypeByValue")]
        public JToken GetIOTypeByValue([AppParameter]string param)
        {
            return IOTypeService.GetIOTypeByValue(param);
        }
        /// <summary>
        /// AMValue is the access mode code, such as "r", while Value is the numeric code, such as
        /// "0".
        /// </summary>
        [AppUri("GetIOTypeByAMValue")]
        public JToken GetIOTypeByAMValue([AppParameter]string param)
        {
            return IOTypeService.GetIOTypeByAMValue(param);
        }
    }
}
