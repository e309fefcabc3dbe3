/*
 * Looks up IO data by parent id through the injected data service and returns its JSON token as
 * is. No validation or exception handling is added, so failures reach the caller.
 */
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    
    [AppService(Name = "Project.TransportGSDIODataBBusinessService", Type = typeof(ITransportGSDIODataBBusinessService))]
    public class TransportGSDIODataBBusinessServiceImpl : ITransportGSDIODataBBusinessService
    {
        [AppResource("Project.TransportGSDIODataBService")]
        public ITransportGSDIODataBService DataService;
        
        public JToken GetDataByParentId(string param)
        {
            return DataService.GetDataByParentId(param);
        }
    }
}
