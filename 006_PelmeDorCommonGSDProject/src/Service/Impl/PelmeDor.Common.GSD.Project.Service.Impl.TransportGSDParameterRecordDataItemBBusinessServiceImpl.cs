/*
 * Fetches one parameter-record data item for a string parameter from the injected item service and
 * returns its JSON token unchanged. No validation or exception handling is added, so failures
 * surface to the caller.
 */
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    
    [AppService(Name = "Project.TransportGSDParameterRecordDataItemBBusinessService", Type = typeof(ITransportGSDParameterRecordDataItemBBusinessService))]
    public class TransportGSDParameterRecordDataItemBBusinessServiceImpl : ITransportGSDParameterRecordDataItemBBusinessService
    {
        [AppResource("Project.TransportGSDParameterRecordDataItemBService")]
        public ITransportGSDParameterRecordDataItemBService ItemService;
        
        public JToken GetItem(string param)
        {
            return ItemService.GetItem(param);
        }
    }
}
