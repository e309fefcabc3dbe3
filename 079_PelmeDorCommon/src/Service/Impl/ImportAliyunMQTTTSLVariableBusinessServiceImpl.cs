/*
 * Business-layer entry for importing Aliyun MQTT TSL variables; it delegates to the injected
 * import service and returns that service's JArray to the caller.
 */
namespace PelmeDor.Common.Service.Impl
{
    using Newtonsoft.Json.Linq;
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.App.Local;

    /**
     * 导入阿里云MQTT TSL变量业务服务实现。
     */ 
    [AppServiceAttribute(Name = "ImportAliyunMQTTTSLVariableBusinessService", Type = typeof(IImportAliyunMQTTTSLVariableBusinessService))]
    public class ImportAliyunMQTTTSLVariableBusinessServiceImpl : IImportAliyunMQTTTSLVariableBusinessService
    {
        //导入阿里云MQTT TSL变量服务
        [AppResourceAttribute("ImportAliyunMQTTTSLVariableService")]
        public IImportAliyunMQTTTSLVariableService? VariableService = null;

        //导入变量列表
        public JArray ImportVariableList(JToken param)
        {
            // Both the input token and the returned array pass through without any change at this
            // layer.
            return VariableService!.ImportVariableList(param);
        }
    }
}
