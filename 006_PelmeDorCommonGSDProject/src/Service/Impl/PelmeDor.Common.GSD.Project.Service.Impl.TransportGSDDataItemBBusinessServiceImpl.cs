/*
 * Returns the data-item list for a string parameter by calling the injected item service and
 * passing its JSON array back unchanged. No checks or exception handling are added.
 */
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    
    [AppService(Name = "Project.TransportGSDDataItemBBusinessService", Type = typeof(ITransportGSDDataItemBBusinessService))]
    public class TransportGSDDataItemBBusinessServiceImpl : ITransportGSDDataItemBBusinessService
    {
        [AppResource("Project.TransportGSDDataItemBService")]
        public ITransportGSDDataItemBService ItemService;
        
        public JArray GetItemList(string param)
        {
            return ItemService.GetItemList(param);
        }
    }
}
