/*
 * Exposes read-only LOC queries under '/Hardware/LOC', delegating to LOCHardwareService.
 * GetLOCList takes no parameter, while GetLOC takes a string.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    [AppController("/Hardware/LOC")]
    public class LOCHardwareController
    {
        [AppResource("LOCHardwareService")]
        public ILOCHardwareService LOCService;

        [AppUri("GetLOCList")]
        public JArray GetLOCList()
        {
            return LOCService.GetLOCList();
        }

        [AppUri("GetLOC")]
        public JToken GetLOC([AppParameter]string param)
        {
            return LOCService.GetLOC(param);
        }
    }
}
