/*
 * Updates the arguments found in a JSON array of argument groups by handing the whole array to
 * ArgumentService, the resource named TransportProfiNetArgumentService.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 引数（データの転送）ビジネス・サービスのインプリメンテーション
    /// </summary>
    [AppService(Name = "TransportProfiNetArgumentBusinessService", Type = typeof(ITransportProfiNetArgumentBusinessService))]
    public class TransportProfiNetArgumentBusinessServiceImpl : ITransportProfiNetArgumentBusinessService {
        /// <summary>
        /// 引数情報（データの転送）のサービス
        /// </summary>
        [AppResource("TransportProfiNetArgumentService")]
        public ITransportProfiNetArgumentService ArgumentService;

        /// <summary>
        /// 引数グループリストに存在する引数を更新
        /// </summary>
        /// <param name="param">引数グループリストを格納したＪｓｏｎアレイ</param>
        public void UpdateArgumentList(JArray param) {
            // The array is passed as received, with no null or empty check and no return value to
            // report the outcome.
            ArgumentService.UpdateArgumentList(param);
        }
    }
}
