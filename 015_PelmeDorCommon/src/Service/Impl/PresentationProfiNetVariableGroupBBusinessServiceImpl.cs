/*
 * Returns one published variable group as a JSON token by passing the id unchanged to
 * GroupService, the resource named PresentationProfiNetVariableGroupBService.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 変数グループ（公開）（表示）ビジネス・サービスのインプリメンテーション
    /// </summary>
    [AppService(Name = "PresentationProfiNetVariableGroupBBusinessService", Type = typeof(IPresentationProfiNetVariableGroupBBusinessService))]
    public class PresentationProfiNetVariableGroupBBusinessServiceImpl : IPresentationProfiNetVariableGroupBBusinessService {
        /// <summary>
        /// 変数グループ情報（公開）（表示）のサービス
        /// </summary>
        [AppResource("PresentationProfiNetVariableGroupBService")]
        public IPresentationProfiNetVariableGroupBService GroupService;

        /// <summary>
        /// 公開変数グループを取得
        /// </summary>
        /// <param name="param">ＩＤ</param>
        /// <returns>公開変数グループを格納したＪｓｏｎトーク</returns>
        public JToken GetGroup(string param) {
            // The id is not checked here, so the inner service's handling of null or empty ids
            // applies unchanged. Its result is returned as is.
            return GroupService.GetGroup(param);
        }
    }
}
