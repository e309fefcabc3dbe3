/*
 * Exposes read-only lookups of the Sytavik MQTT IO types under /Config/MQTT/Sytavik: the whole
 * list, or a single type found either by its value or by its TM value.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 配置模块: the Sytavik MQTT IO types. Each route forwards its parameter to the service.
    /// </summary>
    [AppController("/Config/MQTT/Sytavik")]
    public class SytavikMQTTIOTypeConfigController
    {
        /// <summary>
        /// The framework fills this field from the resource of this name. No route checks it for
        /// null, so every call depends on the injection having happened.
        /// </summary>
        [AppResource("SytavikMQTTIOTypeConfigService")]
        public ISytavikMQTTIOTypeConfigService Service;

        [AppUri("GetIOTypeList")]
        public JArray GetIOTypeList()
        {
            return Service.GetIOTypeList();
        }

        /// <summary>
        /// Both lookups take a plain string and return whatever token the service produces for it;
        /// the controller neither validates nor converts the parameter.
        /// </summary>
        [AppUri("GetIOTypeByValue")]
        public JToken GetIOTypeByValue([AppParameter] string param)
        {
            return Service.GetIOTypeByValue(param);
        }

        [AppUri("GetIOTypeByTMValue")]
        public JToken GetIOTypeByTMValue([AppParameter] string param)
        {
            return Service.GetIOTypeByTMValue(param);
        }
    }
}
