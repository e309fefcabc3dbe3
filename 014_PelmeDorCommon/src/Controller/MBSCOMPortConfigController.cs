/*
 * Serves the COM port list under "/Config/MBS/COM", passing a string parameter through to
 * PortService and returning its JArray.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSCOMPortConfigController
    /// </summary>
    [AppController("/Config/MBS/COM")]
    public class MBSCOMPortConfigController
    {
        /// <summary>
        /// PortService
        /// </summary>
        [AppResource("MBSCOMPortConfigService")]
        public IMBSCOMPortConfigService PortService;

        /// <summary>
        /// GetPortList
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JArray</returns>
        [AppUri("GetPortList")]
        public JArray GetPortList([AppParameter]string param)
        {
            // The string is not checked, so a null or empty value reaches the service unchanged,
            // and any filtering it implies happens there.
            return PortService.GetPortList(param);
        }
    }
}
