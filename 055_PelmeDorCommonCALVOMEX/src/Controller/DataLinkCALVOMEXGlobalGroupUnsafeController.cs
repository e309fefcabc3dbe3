/*
 * Exposes one clear-by-data-id endpoint under "/CALVOMEX/Unsafe" and passes the data id straight
 * to the injected unsafe group service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Controller
{
    /// <summary>
    /// The "/CALVOMEX/Unsafe" prefix separates this ClearGroupByDataId from the one under "/CALVOMEX".
    /// </summary>
    [AppController("/CALVOMEX/Unsafe")]
    public class DataLinkCALVOMEXGlobalGroupUnsafeController
    {
        /// <summary>
        /// Filled from the resource registered under this name, because the controller never
        /// assigns it itself.
        /// </summary>
        [AppResource("DataLinkCALVOMEXGlobalGroupUnsafeService")]
        public IDataLinkCALVOMEXGlobalGroupUnsafeService GroupService;

        [AppUri("ClearGroupByDataId")]
        public void ClearGroupByDataId([AppParameter] string param)
        {
            GroupService.ClearGroupByDataId(param);
        }
    }
}
