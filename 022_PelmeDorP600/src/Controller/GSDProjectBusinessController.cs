/*
 * Maps the Startup URI under /Business/Project to ProjectBusinessService.Startup, which takes no
 * parameter and returns nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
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
