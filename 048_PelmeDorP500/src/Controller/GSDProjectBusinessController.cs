/*
 * Exposes "/Business/Project/Startup", which hands off to the project business service; that
 * service runs DataLinkProjectServiceImpl's startup sequence.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller {
    /// <summary>
    /// <para>工程_业务_控制器</para>
    /// </summary>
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
