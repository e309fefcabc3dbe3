/*
 * Maps the /Business/Project Startup route onto the injected ProjectBusinessService, which does
 * the actual startup work.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/Business/Project")]
    public class GSDProjectBusinessController
    {
        [AppResource("ProjectBusinessService")]
        public IProjectBusinessService ProjectService;

        [AppUri("Startup")]
        public void Startup()
        {
            ProjectService.Startup();
        }
    }
}
