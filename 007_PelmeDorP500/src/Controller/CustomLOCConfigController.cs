/*
 * Serves GetLOCTemplate under /Config/LOC/Custom, taking no parameter and returning the template
 * token produced by the CustomLOCConfigService resource.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Controller
{
    [AppController("/Config/LOC/Custom")]
    public class CustomLOCConfigController
    {
        [AppResource("CustomLOCConfigService")]
        public ICustomLOCConfigService LOCService;

        [AppUri("GetLOCTemplate")]
        public JToken GetLOCTemplate()
        {
            return this.LOCService.GetLOCTemplate();
        }
    }
}
