/*
 * Exposes read-only data type lookups under /Config/MQTT/Aliyun, and each route passes its
 * parameter unchanged to the injected data type config service and returns that service's result.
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
    public class AliyunMQTTDataTypeConfigController
    {
        [AppResource("AliyunMQTTDataTypeConfigService")]
        public IAliyunMQTTDataTypeConfigService DataTypeService;

        [AppUri("GetDataTypeList")]
        public JArray GetDataTypeList()
        {
            return DataTypeService.GetDataTypeList();
        }
        [AppUri("GetDataTypeByName")]
        public JToken GetDataTypeByName([AppParameter]string param)
        {
            return DataTypeService.GetDataTypeByName(param);
        }
        /// <summary>
        /// The lookup by name takes a plain string, but the lookup by value takes a JToken, so
        /// callers must send a different parameter shape for each.
        /// </summary>
        [AppUri("GetDataTypeByValue")]
        public JToken GetDataTypeByValue([AppParameter]JToken param)
        {
            return DataTypeService.GetDataTypeByValue(param);
        }
    }
}
