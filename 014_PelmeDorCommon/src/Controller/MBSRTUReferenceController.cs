/*
 * Manages RTU reference data under "/MBS/RTU" through ReferenceService. It shares that path with
 * the RTU protocol controller but uses distinct method names. Add and update take a JToken; delete
 * and get take a parent id string.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSRTUReferenceController
    /// </summary>
    [AppController("/MBS/RTU")]
    public class MBSRTUReferenceController
    {
        /// <summary>
        /// ReferenceService
        /// </summary>
        [AppResource("MBSRTUReferenceService")]
        public IMBSRTUReferenceService ReferenceService;

        /// <summary>
        /// AddReference
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>reference id</returns>
        [AppUri("AddReference")]
        public string AddReference([AppParameter]JToken param)
        {
            // Returns the service's string unchanged; duplicate adds are handled, or not, by the
            // service.
            return ReferenceService.AddReference(param);
        }

        /// <summary>
        /// UpdateReferenceByParentId
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("UpdateReferenceByParentId")]
        public void UpdateReferenceByParentId([AppParameter]JToken param)
        {
            // Only one JToken is passed, so whatever identifies the parent must be carried inside
            // it.
            ReferenceService.UpdateReferenceByParentId(param);
        }

        /// <summary>
        /// DeleteReferenceByParentId
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("DeleteReferenceByParentId")]
        public void DeleteReferenceByParentId([AppParameter]string param)
        {
            // The parent id string reaches the service unchecked, so an empty or unknown id is
            // left to the service.
            ReferenceService.DeleteReferenceByParentId(param);
        }

        /// <summary>
        /// GetReferenceByParentId
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JToken</returns>
        [AppUri("GetReferenceByParentId")]
        public JToken GetReferenceByParentId([AppParameter]string param)
        {
            // The service's JToken for that parent id is passed back as is.
            return ReferenceService.GetReferenceByParentId(param);
        }
    }
}
