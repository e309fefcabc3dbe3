/*
 * Serves GetCITemplate under /Config/CI/Custom, taking no parameter and returning the template
 * token produced by the CustomCIConfigService resource.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Controller
{
    [AppController("/Config/CI/Custom")]
    public class CustomCIConfigController
    {
        [AppResource("CustomCIConfigService")]
        public ICustomCIConfigService CIService;

        [AppUri("GetCITemplate")]
        public JToken GetCITemplate()
        {
            return this.CIService.GetCITemplate();
        }
    }
}
