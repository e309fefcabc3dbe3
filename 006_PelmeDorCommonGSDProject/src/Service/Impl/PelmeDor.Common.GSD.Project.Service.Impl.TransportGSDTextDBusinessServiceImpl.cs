/*
 * Resolves the text for a reference string through the injected text service and returns that
 * string unchanged. Exceptions from the service reach the caller without any handling here.
 */
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    
    [AppService(Name = "Project.TransportGSDTextDBusinessService", Type = typeof(ITransportGSDTextDBusinessService))]
    public class TransportGSDTextDBusinessServiceImpl : ITransportGSDTextDBusinessService
    {
        [AppResource("Project.TransportGSDTextDService")]
        public ITransportGSDTextDService TextService;
        
        public string GetTextByReference(string param)
        {
            return TextService.GetTextByReference(param);
        }
    }
}
