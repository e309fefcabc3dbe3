/*
 * Exposes GetFileIdByName under "/Hardware/ProfiNet". It returns the plain string that the
 * injected file service produces for the given string parameter, rather than a JToken like the
 * other controllers here.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/Hardware/ProfiNet")]
    public class ProfiNetFileAHardwareController
    {
        [AppResource("ProfiNetFileAHardwareService")]
        public IProfiNetFileAHardwareService FileService;

        [AppUriAttribute("GetFileIdByName")]
        public string GetFileIdByName([AppParameterAttribute]string param)
        {
            return FileService.GetFileIdByName(param);
        }
    }
}
