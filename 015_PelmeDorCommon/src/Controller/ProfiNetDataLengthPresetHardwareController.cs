/*
 * Exposes GetPresetByParentId under "/Hardware/ProfiNet/Data/Length". The string parameter is
 * handed to the injected preset service, and the JToken it returns is passed back without
 * inspection or change.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/Hardware/ProfiNet/Data/Length")]
    public class ProfiNetDataLengthPresetHardwareController
    {
        [AppResource("ProfiNetDataLengthPresetHardwareService")]
        public IProfiNetDataLengthPresetHardwareService PresetService;

        [AppUriAttribute("GetPresetByParentId")]
        public JToken GetPresetByParentId([AppParameterAttribute] string param)
        {
            return PresetService.GetPresetByParentId(param);
        }
    }
}
