using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Controller
{
    /// <summary>
    /// Group writes under "/CALVOMEX". The "/CALVOMEX/Observer" and "/CALVOMEX/Unsafe" controllers reuse the
    /// names UpdateGroup and ClearGroupByDataId, and only the prefix tells them apart.
    /// </summary>
    [AppController("/CALVOMEX")]
    public class DataLinkCALVOMEXGlobalGroup3Controller
    {
        [AppResource("DataLinkCALVOMEXGlobalGroup3Service")]
        public IDataLinkCALVOMEXGlobalGroup3Service GroupService;

        [AppUri("AddGroup")]
        public void AddGroup([AppParameter] JToken param)
        {
            GroupService.AddGroup(param);
        }

        [AppUri("UpdateGroup")]
        public void UpdateGroup([AppParameter] JToken param)
        {
            GroupService.UpdateGroup(param);
        }

        [AppUri("DeleteGroupByDataId")]
        public void DeleteGroupByDataId([AppParameter] string param)
        {
            GroupService.DeleteGroupByDataId(param);
        }

        /// <summary>
        /// Same URI name as the "/CALVOMEX/Unsafe" endpoint, but it routes to a different service.
        /// </summary>
        [AppUri("ClearGroupByDataId")]
        public void ClearGroupByDataId([AppParameter] string param)
        {
            GroupService.ClearGroupByDataId(param);
        }

        /// <summary>
        /// Takes no parameter and passes the call straight to the service.
        /// </summary>
        [AppUri("DeleteGroupList")]
        public void DeleteGroupList()
        {
            GroupService.DeleteGroupList();
        }
    }
}
