/*
 * Gets the menu list for a data id from the injected menu service and returns its JSON array
 * unchanged. The class adds no checks or exception handling of its own.
 */
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    
    [AppService(Name = "Project.TransportGSDMenuDBusinessService", Type = typeof(ITransportGSDMenuDBusinessService))]
    public class GSDTransportMenuDBusinessServiceImpl : ITransportGSDMenuDBusinessService
    {
        [AppResource("Project.TransportGSDMenuDService")]
        public ITransportGSDMenuDService MenuService;
        
        public JArray GetMenuListByDataId(string param)
        {
            return MenuService.GetMenuListByDataId(param);
        }
    }
}
