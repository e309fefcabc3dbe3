using Newtonsoft.Json.Linq;

using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P600.Remoter
{
    /// <summary>
    /// Routes the IP address change of the TDCP IP address form; shares /Remoter/TDCP with Blink.
    /// </summary>
    [AppController(Name = "/Remoter/TDCP")]
    public class DataLinkTDCPIPAddressARemoterController
    {
        [AppResource("DataLinkTDCPIPAddressARemoter")]
        public IDataLinkTDCPIPAddressARemoter IPAddressRemoter;

        [AppUri("UpdateIPAddress")]
        public void UpdateIPAddress([AppParameter]JToken param)
        {
            IPAddressRemoter.UpdateIPAddress(param);
        }
    }
}
