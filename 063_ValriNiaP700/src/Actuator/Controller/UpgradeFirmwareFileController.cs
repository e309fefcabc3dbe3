/*
 * Serves the /UpgradeFirmwareFile route. GetFileInfo passes the file path string unchanged to the
 * injected upgrade file service and returns that service's JSON result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Actuator.Controller
{
    [AppController("/UpgradeFirmwareFile")]
    public class UpgradeFirmwareFileController
    {
        [AppResource("UpgradeFirmwareFileService")]
        public IUpgradeFirmwareFileService FileService;

        [AppUri("GetFileInfo")]
        public JToken GetFileInfo([AppParameter] string param)
        {
            return FileService.GetFileInfo(param);
        }
    }
}
