/*
 * Serves two reads under /Hardware/CI/Custom: GetCIList returns the whole array from the CI
 * hardware service, and GetCI returns the single token that service gives for the string
 * parameter.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Controller
{
    [AppController("/Hardware/CI/Custom")]
    public class CustomCIHardwareController
    {
        [AppResource("CustomCIHardwareService")]
        public ICustomCIHardwareService CIService;

        [AppUri("GetCIList")]
        public JArray GetCIList()
        {
            return this.CIService.GetCIList();
        }

        [AppUri("GetCI")]
        public JToken GetCI([AppParameter] string param)
        {
            return this.CIService.GetCI(param);
        }
    }
}
