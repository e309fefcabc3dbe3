/*
 * Maps the "Startup" URI under the "/Remoter/NTP" route to Startup, which passes its string
 * parameter straight to the injected NTPRemoter service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace ValriNia.Protocol.TUDP2019.Remoter.Controller
{
    [AppController("/Remoter/NTP")]
    public class NTPRemoteController
    {
        [AppResource("NTPRemoter")]
        public INTPRemoter NPTService;

        [AppUri("Startup")]
        public void Startup([AppParameter]string param)
        {
            NPTService.Startup(param);
        }
    }
}
