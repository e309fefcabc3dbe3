namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSController
    /// </summary>
    [AppController("/MBS")]
    public class MBSController
    {
        /// <summary>
        /// MBSService
        /// </summary>
        [AppResource("MBSService")]
        public IMBSService MBSService;

        /// <summary>
        /// AddMBS
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>template id</returns>
        [AppUri("AddMBS")]
        public string AddMBS([AppParameter]JToken param)
        { 
            // Returns the id string created by the service, which callers keep for later Get,
            // Update and Delete calls.
            return MBSService.AddMBS(param); 
        }

        /// <summary>
        /// UpdateEnable
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("UpdateEnable")]
        public void UpdateEnable([AppParameter]JToken param)
        {
            // Takes a JSON token, where DeleteMBS and GetMBS take a plain id string.
            MBSService.UpdateEnable(param);
        }

        /// <summary>
        /// DeleteMBS
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("DeleteMBS")]
        public void DeleteMBS([AppParameter]string param)
        {
            // Deletes by id. What happens to a missing id, and to any child properties, protocols
            // or variables, is decided by the service.
            MBSService.DeleteMBS(param);
        }

        /// <summary>
        /// GetMBS
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JToken</returns>
        [AppUri("GetMBS")]
        public JToken GetMBS([AppParameter]string param)
        {
            // Returns a single device by id. Shares "/MBS" with the property, protocol and
            // variable controllers, so Uri names must not clash.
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
            // The parent id selects the devices under it. An empty result or null is whatever the
            // service returns.
            return MBSService.GetMBSByParentId(param);
        }
    }
}
