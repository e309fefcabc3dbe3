/*
 * Exposes the "/P600/View/MBS" routes GetMBS and GetMBSByParentId, the second being the path the
 * builder requests. Each route passes its raw string parameter straight to the injected view
 * service and returns the service's JToken unchanged, which is null when no MBS matched.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
    [AppController("/P600/View/MBS")]
    public class P600MBSViewController
    {
        /// <summary>
        /// MBS业务类
        /// </summary>
        [AppResource("P600MBSViewService")]
        public IP600MBSViewService MBSService;

        #region 获取MBS by Id
        /// <summary>
        /// 通过Id获取MBS
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [AppUri("GetMBS")]
        public JToken GetMBS([AppParameter] string param)
        {
            // param is handed on without any checks; the mapper places it in its SQL filter on the
            // MBS id.
            JToken mbsJson = this.MBSService.GetMBS(param);
            return mbsJson;
        }
        #endregion

        #region 获取MBS by ParentId
        /// <summary>
        /// 通过ParentId获取设备MBS
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [AppUri("GetMBSByParentId")]
        public JToken GetMBSByParentId([AppParameter] string param)
        {
            // Here param is matched against parent_id instead.
            JToken mbsJson = this.MBSService.GetMBSByParentId(param);
            return mbsJson;
        }
        #endregion
    }
}
