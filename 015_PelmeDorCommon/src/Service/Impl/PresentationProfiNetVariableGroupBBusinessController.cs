/*
 * Exposes GetGroup under the /Business/ProfiNet/Variable controller path and forwards its
 * parameter to the business service in GroupService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// インターフェイス（表示）変数グループ（公開）ビジネスコントローラー
    /// </summary>
    [AppController("/Business/ProfiNet/Variable")]
    public class PresentationProfiNetVariableGroupBBusinessController {
        /// <summary>
        /// AppResource ties this field to the resource named
        /// PresentationProfiNetVariableGroupBBusinessService, and the handler relies on it being
        /// set.
        /// </summary>
        [AppResource("PresentationProfiNetVariableGroupBBusinessService")]
        public IPresentationProfiNetVariableGroupBBusinessService GroupService;

        /// <summary>
        /// 公開変数グループの情報を取得
        /// </summary>
        /// <param name="param">ＩＤ</param>
        /// <returns>公開変数グループの情報を格納したＪｓｏｎトーク</returns>
        [AppUri("GetGroup")]
        public JToken GetGroup([AppParameter] string param) {
            return GroupService.GetGroup(param);
        }
    }
}
