/*
 * Exposes GetFileInfo under the /UpgradeFirmwareFile route and passes the string parameter
 * straight to FileService, returning its result unchanged, including null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Actuator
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
