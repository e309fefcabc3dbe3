/*
 * Gets the reference list for a data id from the injected reference service and returns its JSON
 * array unchanged. Exceptions from that service pass straight through, with nothing caught here.
 */
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    
    [AppService(Name = "Project.TransportGSDReferenceDBusinessService", Type = typeof(ITransportGSDReferenceDBusinessService))]
    public class TransportGSDReferenceDBusinessServiceImpl : ITransportGSDReferenceDBusinessService
    {
        [AppResource("Project.TransportGSDReferenceDService")]
        public ITransportGSDReferenceDService ReferenceService;
        
        public JArray GetReferenceListByDataId(string param)
        {
            return ReferenceService.GetReferenceListByDataId(param);
        }
    }
}
