/*
 * Returns the argument groups under a parent id as a JSON array, taken directly from GroupService,
 * the resource named TransportProfiNetArgumentGroupBService.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 引数グループ（データの転送）ビジネス・サービスのインプリメンテーション
    /// </summary>
    [AppService(Name = "TransportProfiNetArgumentGroupBBusinessService", Type = typeof(ITransportProfiNetArgumentGroupBBusinessService))]
    public class TransportProfiNetArgumentGroupBBusinessServiceImpl : ITransportProfiNetArgumentGroupBBusinessService {
        /// <summary>
        /// 引数グループ情報（データの転送）のサービス
        /// </summary>
        [AppResource("TransportProfiNetArgumentGroupBService")]
        public ITransportProfiNetArgumentGroupBService GroupService;

        /// <summary>
        /// 引数グループリストを取得
        /// </summary>
        /// <param name="param">親ＩＤ</param>
        /// <returns>引数グループリストを格納したＪｓｏｎアレイ</returns>
        public JArray GetGroupList(string param) {
            // The parent id is forwarded unchanged, so any handling of null or empty ids happens
            // in the inner service.
            return GroupService.GetGroupList(param);
        }
    }
}
