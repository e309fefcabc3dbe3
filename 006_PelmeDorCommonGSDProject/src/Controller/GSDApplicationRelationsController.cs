/*
 * Exposes relation records as routed calls. Each call passes its parameter unchanged to the
 * relations service and returns that service's result. The controller adds no validation,
 * conversion or state.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using System;

namespace PelmeDor.Common.GSD.Project.Controller
{
    [AppController("/Project/GSD/Application")]
    public class GSDApplicationRelationsController 
    {
        /// <summary>
        /// Every route reads this field. If it is never assigned, each call fails with a
        /// NullReferenceException.
        /// </summary>
        [AppResource("Project.GSDApplicationRelationsService")]
        public Service.IGSDApplicationRelationsService RelationsService;

        [AppUri("AddRelations")]
        public String AddRelations([AppParameter] JToken param)
        {
            return RelationsService.AddRelations(param);
        }

        [AppUri("GetRelationsByParentId")]
        public JToken GetRelationsByParentId([AppParameter] string param)
        {
            return RelationsService.GetRelationsByParentId(param);
        }

        [AppUri("DeleteRelations")]
        public void DeleteRelations([AppParameter] string param)
        {
            RelationsService.DeleteRelations(param);
        }

    }

}
