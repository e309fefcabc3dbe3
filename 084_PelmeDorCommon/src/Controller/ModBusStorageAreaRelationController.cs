/*
 * Maintains storage area relations through RelationService. It adds one from a JToken, deletes or
 * reads them by variable id given as a string, or lists them for a string parameter.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/ModBusStorageAreaRelation")]
    public class ModBusStorageAreaRelationController
    {
        [AppResource("ModBusStorageAreaRelationService")]
        public IModBusStorageAreaRelationService RelationService;

        /// <summary>
        /// Returns nothing, so unlike the add calls in the other controllers no id or string comes
        /// back to the caller.
        /// </summary>
        [AppUri("AddRelation")]
        public void AddRelation([AppParameter]JToken param)
        {
            RelationService.AddRelation(param);
        }

        [AppUri("DeleteRelationByVariableId")]
        public void DeleteRelationByVariableId([AppParameter]string param)
        {
            RelationService.DeleteRelationByVariableId(param);
        }

        [AppUri("GetRelationByVariableId")]
        public JToken GetRelationByVariableId([AppParameter]string param)
        {
            return RelationService.GetRelationByVariableId(param);
        }

        [AppUri("GetRelationList")]
        public JArray GetRelationList([AppParameter]string param)
        {
            return RelationService.GetRelationList(param);
        }
    }
}
