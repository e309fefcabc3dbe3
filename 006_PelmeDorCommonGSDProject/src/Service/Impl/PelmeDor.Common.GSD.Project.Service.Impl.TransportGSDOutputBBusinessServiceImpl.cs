/*
 * Looks up output data by parent id through the injected output service and returns its JSON token
 * unchanged. Exceptions from that service pass straight through, since nothing here catches them.
 */
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    
    [AppService(Name = "Project.TransportGSDOutputBBusinessService", Type = typeof(ITransportGSDOutputBBusinessService))]
    public class TransportGSDOutputBBusinessServiceImpl : ITransportGSDOutputBBusinessService
    {
        [AppResource("Project.TransportGSDOutputBService")]
        public ITransportGSDOutputBService OutputService;
        
        public JToken GetOutputByParentId(string param)
        {
            return OutputService.GetOutputByParentId(param);
        }
    }
}
