/*
 * Exposes one Startup URI under the NTP route and passes its string parameter directly to the
 * Startup method of the injected NTPRemoter resource.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace ValriNia.P600.Remoter.Controller
{
    [AppController("/Remoter/NTP")]
    public class TNTPRemoteController
    {
        [AppResource("NTPRemoter")]
        public ITNTPRemoter NPTService;

        [AppUri("Startup")]
        public void Startup([AppParameter] string param)
        {
          this.NPTService.Startup(param);
        }

    }
}
