/*
 * Exposes GetGroupList under the same /Business/ProfiNet/Variable path as the group B controller,
 * told apart by its URI name. It forwards the id to GroupService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// インターフェイス（表示）変数グループ（引数）ビジネスコントローラー
    /// </summary>
    [AppController("/Business/ProfiNet/Variable")]
    public class PresentationProfiNetVariableGroupCBusinessController {
        /// <summary>
        /// AppResource sets this field from PresentationProfiNetVariableGroupCBusinessService, and
        /// it must be set before a request reaches GetGroupList.
        /// </summary>
        [AppResource("PresentationProfiNetVariableGroupCBusinessService")]
        public IPresentationProfiNetVariableGroupCBusinessService GroupService;

        /// <summary>
        /// 引数変数グループリストを取得
        /// </summary>
        /// <param name="param">ＩＤ</param>
        /// <returns>引数変数グループリストを格納したＪｓｏｎアレイ</returns>
        [AppUri("GetGroupList")]
        public JArray GetGroupList([AppParameter] string param) {
            return GroupService.GetGroupList(param);
        }
    }
}
