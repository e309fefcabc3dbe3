/*
 * Looks up MCGSPro ModBus IO types by name or by value through IOTypeService. Each method passes
 * its string on unchanged and returns the service's JToken as is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/ModBus/MCGSPro")]
    public class MCGSProModBusIOTypeConfigController
    {
        [AppResource("MCGSProModBusIOTypeConfigService")]
        public IMCGSProModBusIOTypeConfigService IOTypeService;

        [AppUri("GetIOTypeByName")]
        public JToken GetIOTypeByName([AppParameter]string param)
        {
            return IOTypeService.GetIOTypeByName(param);
        }

        /// <summary>
        /// Values arrive as strings and are not parsed here.
        /// </summary>
        [AppUri("GetIOTypeByValue")]
        public JToken GetIOTypeByValue([AppParameter]string param)
        {
            return IOTypeService.GetIOTypeByValue(param);
        }
    }
}
