using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Remoter;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// Auto-configuration of a CI510: its extension modules read from the device (DeviceId names it).
    /// </summary>
    [AppController("/Remote/Slave/CI510/LOC")]
    public class CI510LOCRemoteController
    {
        [AppResource("CI510LOCRemoter")]
        public ICI510LOCRemoter CI510LOCRemoter;

        [AppUri("GetLOCList")]
        public void GetLOCList([AppParameter]JToken param)
        {
            CI510LOCRemoter.GetLOCList(param);
        }
    }
}
