/*
 * Handles ModBus properties addressed by parent id. Add returns a string from the service, update
 * and delete act by parent id, and get returns one JToken for a parent id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Controller
{
    [AppController("/ModBus")]
    public class ModBusPropertyController
    {
        [AppResource("ModBusPropertyService")]
        public IModBusPropertyService PropertyService;

        [AppUri("AddProperty")]
        public string AddProperty([AppParameter]JToken param)
        {
            return PropertyService.AddProperty(param);
        }

        [AppUri("UpdatePropertyByParentId")]
        public void UpdatePropertyByParentId([AppParameter]JToken param)
        {
            PropertyService.UpdatePropertyByParentId(param);
        }

        /// <summary>
        /// Deletion takes only a string, while the update by parent id takes a whole JToken.
        /// </summary>
        [AppUri("DeletePropertyByParentId")]
        public void DeletePropertyByParentId([AppParameter]string param)
        {
            PropertyService.DeletePropertyByParentId(param);
        }

        [AppUri("GetPropertyByParentId")]
        public JToken GetPropertyByParentId([AppParameter]string param)
        {
            return PropertyService.GetPropertyByParentId(param);
        }
    }
}
