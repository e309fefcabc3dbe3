/*
 * Exposes the /Business/Project Startup and Shutdown URIs and forwards each call unchanged to
 * ProjectService. That IProjectBusinessService field starts null and must be set before either
 * call.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using ValriNia.Service;

namespace ValriNia.Controller
{
    [AppController("/Business/Project")]
    public class ProjectBusinessController
    {
        [AppResource("ProjectBusinessService")]
        public IProjectBusinessService ProjectService = null;

        [AppUri("Startup")]
        public void Startup()
        {
            ProjectService.Startup();
        }

        [AppUri("Shutdown")]
        public void Shutdown()
        {
            ProjectService.Shutdown();
        }
    }
}
