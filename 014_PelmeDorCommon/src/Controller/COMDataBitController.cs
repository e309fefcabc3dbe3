/*
 * Serves the data-bit list for configuration by handing each call straight to the service in
 * DataBitService, with no state or logic of its own.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// COMDataBitController
    /// </summary>
    [AppController("/Config/MBS")]
    public class COMDataBitController
    {
        /// <summary>
        /// DataBitService
        /// </summary>
        [AppResource("MBSDataBitConfigService")]
        public IMBSDataBitConfigService DataBitService;

        /// <summary>
        /// GetDataBitList
        /// </summary>
        /// <returns>JArray</returns>
        [AppUri("GetDataBitList")]
        public JArray GetDataBitList()
        {
            // The service's JArray is returned unchanged. DataBitService is never assigned in this
            // class, so a call made while it is unset throws NullReferenceException.
            return DataBitService.GetDataBitList();
        }
    }
}
