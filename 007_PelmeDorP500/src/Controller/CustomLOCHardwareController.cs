/*
 * Serves two reads under /Hardware/LOC/Custom: GetLOCList returns the whole array from the LOC
 * hardware service, and GetLOC returns the single token that service gives for the string
 * parameter.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Controller
{
    [AppController("/Hardware/LOC/Custom")]
    public class CustomLOCHardwareController
    {
        [AppResource("CustomLOCHardwareService")]
        public ICustomLOCHardwareService LOCService;

        [AppUri("GetLOCList")]
        public JArray GetLOCList()
        {
            return this.LOCService.GetLOCList();
        }

        [AppUri("GetLOC")]
        public JToken GetLOC([AppParameter] string param)
        {
            return this.LOCService.GetLOC(param);
        }
    }
}
