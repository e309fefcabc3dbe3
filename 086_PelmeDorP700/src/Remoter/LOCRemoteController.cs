using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    /// <summary>
    /// Routes /Remote/LOC/GetModuleList (the local IO's auto-configure) to the LOC remoter with the
    /// request unchanged.
    /// </summary>
    [AppController("/Remote/LOC")]
    public class LOCRemoteController
    {
        [AppResource("LOCRemoter")]
        public ILOCRemoter LOCRemoter;

        [AppUri("GetModuleList")]
        public void GetModuleList([AppParameter] JToken param)
        {
            LOCRemoter.GetModuleList(param);
        }
    }
}
