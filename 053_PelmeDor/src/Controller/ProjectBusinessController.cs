/*
 * Exposes Startup and Shutdown under the /Business/Project route. Each takes no input and forwards
 * straight to the injected ProjectBusinessService, which handles the transaction.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Service;

namespace PelmeDor.Controller
{
    [AppController("/Business/Project")]
    public class ProjectBusinessController
    {
        [AppResource("ProjectBusinessService")]
        public IProjectBusinessService ProjectService;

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
