/*
 * Gets the menu for a parent id from the injected menu service and returns its JSON token as is.
 * Exceptions from that service reach the caller without handling.
 */
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    
    [AppService(Name = "Project.TransportGSDMenuEBusinessService", Type = typeof(ITransportGSDMenuEBusinessService))]
    public class TransportGSDMenuEBusinessServiceImpl : ITransportGSDMenuEBusinessService
    {
        [AppResource("Project.TransportGSDMenuEService")]
        public ITransportGSDMenuEService MenuService;
        
        public JToken GetMenuByParentId(string param)
        {
            return MenuService.GetMenuByParentId(param);
        }
    }
}
