/*
 * Returns the argument variable groups under a parent as a JSON array by passing the id to
 * GroupService, the resource named PresentationProfiNetVariableGroupCService.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 変数グループ（引数）（表示）ビジネス・サービスのインプリメンテーション
    /// </summary>
    [AppService(Name = "PresentationProfiNetVariableGroupCBusinessService", Type = typeof(IPresentationProfiNetVariableGroupCBusinessService))]
    public class PresentationProfiNetVariableGroupCBusinessServiceImpl : IPresentationProfiNetVariableGroupCBusinessService {
        /// <summary>
        /// 変数グループ情報（引数）（表示）のサービス
        /// </summary>
        [AppResource("PresentationProfiNetVariableGroupCService")]
        public IPresentationProfiNetVariableGroupCService GroupService;

        /// <summary>
        /// 引数変数グループリストを取得
        /// </summary>
        /// <param name="param">親ＩＤ</param>
        /// <returns>引数変数グループリストを格納したＪｓｏｎアレイ</returns>
        public JArray GetGroupList(string param) {
            // No check or transformation happens here, so the inner service's array, or null,
            // reaches the caller unchanged.
            return GroupService.GetGroupList(param);
        }
    }
}
