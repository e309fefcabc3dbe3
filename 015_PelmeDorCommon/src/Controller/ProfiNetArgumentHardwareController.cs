/*
 * Exposes GetArgumentList under "/Hardware/ProfiNet", a path also used by the CPU lookup and
 * file-id controllers. It passes the string parameter through to the injected argument service and
 * returns its JArray unchanged.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/Hardware/ProfiNet")]
    public class ProfiNetArgumentHardwareController
    {
        [AppResource("ProfiNetArgumentHardwareService")]
        public IProfiNetArgumentHardwareService ArgService;

        [AppUriAttribute("GetArgumentList")]
        public JArray GetArgumentList([AppParameterAttribute] string param)
        {
            return ArgService.GetArgumentList(param);
        }
    }
}
