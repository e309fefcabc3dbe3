using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Controller
{
    /// <summary>
    /// Group lookups share "/CALVOMEX" with the group write endpoints, so these URI names must not
    /// collide with them.
    /// </summary>
    [AppController("/CALVOMEX")]
    public class TransportCALVOMEXGlobalGroup3Controller
    {
        [AppResource("TransportCALVOMEXGlobalGroup3Service")]
        public ITransportCALVOMEXGlobalGroup3Service GroupService;

        /// <summary>
        /// Returns the service result unchanged, including null.
        /// </summary>
        [AppUri("GetGroupByDataId")]
        public JToken GetGroupByDataId([AppParameter] string param)
        {
            return GroupService.GetGroupByDataId(param);
        }

        [AppUri("GetGroupByName")]
        public JToken GetGroupByName([AppParameter] string param)
        {
            return GroupService.GetGroupByName(param);
        }
    }
}
