/*
 * Looks up input data by parent id through the injected input service and returns its JSON token
 * unchanged. Exceptions from that service propagate directly to the caller.
 */
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    
    [AppService(Name = "Project.TransportGSDInputBBusinessService", Type = typeof(ITransportGSDInputBBusinessService))]
    public class TransportGSDInputBBusinessServiceImpl : ITransportGSDInputBBusinessService
    {
        [AppResource("Project.TransportGSDInputBService")]
        public ITransportGSDInputBService InputService;
        
        public JToken GetInputByParentId(string param)
        {
            return InputService.GetInputByParentId(param);
        }
    }
}
