/*
 * Maps the "/LOC/COM" routes AddProtocol, DeleteProtocolList and GetProtocolList directly onto the
 * COM protocol service, with no logic of their own. Adding takes a JSON token, deleting and
 * listing take a string, and only listing returns data.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
    [AppController("/LOC/COM")]
    public class LOCCOMProtocolController
    {
        [AppResource("LOCCOMProtocolService")]
        public ILOCCOMProtocolService ProtocolService;

        [AppUri("AddProtocol")]
        public void AddProtocol([AppParameter] JToken param)
        {
            ProtocolService.AddProtocol(param);
        }


        [AppUri("DeleteProtocolList")]
        public void DeleteProtocolList([AppParameter] string param)
        {
            ProtocolService.DeleteProtocolList(param);
        }


        [AppUri("GetProtocolList")]
        public JArray GetProtocolList([AppParameter] string param)
        {
            return ProtocolService.GetProtocolList(param);
        }
    }
}
