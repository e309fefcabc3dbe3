/*
 * Returns the bit-data item list for a string parameter by calling the injected service and
 * passing its JSON array back unchanged. Any exception from that service reaches the caller.
 */
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    
    [AppService(Name = "Project.TransportGSDBitDataBBusinessService", Type = typeof(ITransportGSDBitDataBBusinessService))]
    public class TransportGSDBitDataBBusinessServiceImpl : ITransportGSDBitDataBBusinessService
    {
        [AppResource("Project.TransportGSDBitDataBService")]
        public ITransportGSDBitDataBService DataService;
        
        public JArray GetItemList(string param)
        {
            return DataService.GetItemList(param);
        }
    }
}
