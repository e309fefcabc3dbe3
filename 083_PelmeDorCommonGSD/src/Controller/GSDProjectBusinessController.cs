/*
 * Exposes a single parameterless Startup call under /Business/GSD/Project that hands control to
 * the GSDProjectBusinessService resource and returns nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Controller
{
    /// <summary>
    /// 该控制器用于GSD工程的装载和卸载
    /// </summary>
    [AppController("/Business/GSD/Project")]
    public class GSDProjectBusinessController
    {
        [AppResource("GSDProjectBusinessService")]
        public Service.IGSDProjectBusinessService ProjectService;

        /// <summary>
        /// 正式装载
        /// </summary>
        [AppUri("Startup")]
        public void Startup()
        {
            ProjectService.Startup();
        }
    }
}
