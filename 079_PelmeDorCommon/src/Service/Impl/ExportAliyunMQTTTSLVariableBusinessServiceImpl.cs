/*
 * Business-layer entry for exporting Aliyun MQTT TSL variables; it passes the request straight to
 * the injected export service, which does the work.
 */
namespace PelmeDor.Common.Service.Impl
{
    using Newtonsoft.Json.Linq;
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.App.Local;

    /**
     * 导出阿里云MQTT TSL变量业务服务实现。
     */ 
    [AppServiceAttribute(Name = "ExportAliyunMQTTTSLVariableBusinessService", Type = typeof(IExportAliyunMQTTTSLVariableBusinessService))]
    public class ExportAliyunMQTTTSLVariableBusinessServiceImpl : IExportAliyunMQTTTSLVariableBusinessService
    {
        //导出阿里云MQTT TSL变量服务
        [AppResourceAttribute("ExportAliyunMQTTTSLVariableService")]
        public IExportAliyunMQTTTSLVariableService? VariableService = null;

        //导出变量列表
        public void ExportVariableList(JToken param)
        {
            // Nothing is checked or changed here; param reaches the export service unaltered.
            VariableService!.ExportVariableList(param);
        }
    }
}
