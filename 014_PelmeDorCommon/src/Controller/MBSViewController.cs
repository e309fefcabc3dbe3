/*
 * Gives views read access to MBS data under "/View/MBS" by forwarding to MBSService, either by an
 * id string or by a parent id string.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSViewController
    /// </summary>
    [AppController("/View/MBS")]
    public class MBSViewController
    {
        /// <summary>
        /// MBSService
        /// </summary>
        [AppResource("MBSViewService")]
        public IMBSViewService MBSService;

        /// <summary>
        /// GetMBS
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JToken</returns>
        [AppUri("GetMBS")]
        public JToken GetMBS([AppParameter]string param)
        {
            // The string is forwarded unchecked. Whether an unknown id yields null or an error is
            // decided by the service.
            return MBSService.GetMBS(param);
        }

        /// <summary>
        /// GetMBSByParentId
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JToken</returns>
        [AppUri("GetMBSByParentId")]
        public JToken GetMBSByParentId([AppParameter]string param)
        {
            // The parent id goes to the service as is, and its JToken is returned without change.
            return MBSService.GetMBSByParentId(param);
        }
    }
}
