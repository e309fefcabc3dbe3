/*
 * Manages properties tied to a parent id by forwarding each call to PropertyService, with no
 * checks or state here. Add and update receive a JToken, while delete and get receive only a
 * parent id string.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSPropertyController
    /// </summary>
    [AppController("/MBS")]
    public class MBSPropertyController
    {
        /// <summary>
        /// PropertyService
        /// </summary>
        [AppResource("MBSPropertyService")]
        public IMBSPropertyService PropertyService;

        /// <summary>
        /// AddProperty
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>property name</returns>
        [AppUri("AddProperty")]
        public string AddProperty([AppParameter]JToken param)
        {
            // The service's string is returned unchanged. Whether adding the same property twice
            // is allowed is decided by the service.
            return PropertyService.AddProperty(param);
        }

        /// <summary>
        /// UpdatePropertyByParentId
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("UpdatePropertyByParentId")]
        public void UpdatePropertyByParentId([AppParameter]JToken param)
        {
            // Only one JToken is passed, so the parent id that selects what to update has to
            // travel inside it.
            PropertyService.UpdatePropertyByParentId(param);
        }

        /// <summary>
        /// DeletePropertyByParentId
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("DeletePropertyByParentId")]
        public void DeletePropertyByParentId([AppParameter]string param)
        {
            // The parent id string is passed on unchecked, so an empty or unknown id is handled by
            // the service alone.
            PropertyService.DeletePropertyByParentId(param);
        }

        /// <summary>
        /// GetPropertyByParentId
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JToken</returns>
        [AppUri("GetPropertyByParentId")]
        public JToken GetPropertyByParentId([AppParameter]string param)
        {
            // Returns a single JToken for the parent id, exactly as the service builds it.
            return PropertyService.GetPropertyByParentId(param);
        }
    }
}
