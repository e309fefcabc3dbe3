/*
 * Serves IO data records by relaying each routed call to the IO data service and returning its
 * answer unchanged. The add call carries a JSON token, while the reads and the delete carry a
 * single string.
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
    [AppController("/Project/GSD/IO")]
    public class GSDIODataController
    {
        [AppResource("Project.GSDIODataService")]
        public Service.IGSDIODataService DataService;

        [AppUri("AddData")]
        public String AddData([AppParameter] JToken param)
        {
            return DataService.AddData(param);
        }

        [AppUri("GetData")]
        public JToken GetData([AppParameter] string param)
        {
            return DataService.GetData(param);
        }

        /// <summary>
        /// This route takes the same string parameter type as GetData, so the two differ only in
        /// which service method reads the value.
        /// </summary>
        [AppUri("GetDataByParentId")]
        public JToken GetDataByParentId([AppParameter] string param)
        {
            return DataService.GetDataByParentId(param);
        }

        [AppUri("DeleteData")]
        public void DeleteData([AppParameter] string param)
        {
            // The method returns nothing, so a caller learns of a failure only if the service
            // throws.
            DataService.DeleteData(param);
        }
    }

}
