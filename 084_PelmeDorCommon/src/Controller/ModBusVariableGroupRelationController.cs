/*
 * Maintains variable group relations through RelationService, with the same four routes as the
 * storage area relation controller: add from a JToken, delete or read by variable id, and list.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/ModBusVariableGroupRelation")]
    public class ModBusVariableGroupRelationController
    {
        [AppResource("ModBusVariableGroupRelationService")]
        public IModBusVariableGroupRelationService RelationService;
        /// <summary>
        /// Returns nothing, so callers get no id back after adding a relation.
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
