/*
 * Exposes five binary-resource operations, each passing its single argument unchanged to the
 * same-named method of an IBinaryResourceService held in a field and returning that method's
 * result as is; no checks, state or ordering live here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Controller
{
    [AppController("/Binary")]
    public class BinaryResourceController
    {
        /// <summary>
        /// Nothing in this class assigns this field, so it must be filled before any operation
        /// runs, or every call throws NullReferenceException.
        /// </summary>
        [AppResource("BinaryResourceService")]
        public IBinaryResourceService ResourceService;

        [AppUri("AddResource")]
        public string AddResource([AppParameter] JToken param)
        {
            return ResourceService.AddResource(param);
        }

        /// <summary>
        /// Returns nothing, so callers get no sign of whether anything was removed.
        /// </summary>
        [AppUri("DeleteResource")]
        public void DeleteResource([AppParameter] string param)
        {
            ResourceService.DeleteResource(param);
        }

        [AppUri("GetResourceList")]
        public JArray GetResourceList([AppParameter] string param)
        {
            return ResourceService.GetResourceList(param);
        }

        [AppUri("GetResourceByParentId")]
        public JToken GetResourceByParentId([AppParameter] string param)
        {
            return ResourceService.GetResourceByParentId(param);
        }

        [AppUri("GetResourceByKey")]
        public JToken GetResourceByKey([AppParameter] JToken param)
        {
            return ResourceService.GetResourceByKey(param);
        }
    }
}
