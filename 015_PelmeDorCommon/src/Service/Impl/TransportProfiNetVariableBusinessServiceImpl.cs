/*
 * Updates the variables in a JSON array of published and argument variable groups by handing the
 * array to VariableService, the resource named TransportProfiNetVariableService.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// 変数（データの転送）ビジネス・サービスのインプリメンテーション
    /// </summary>
    [AppService(Name = "TransportProfiNetVariableBusinessService", Type = typeof(ITransportProfiNetVariableBusinessService))]
    public class TransportProfiNetVariableBusinessServiceImpl : ITransportProfiNetVariableBusinessService {
        /// <summary>
        /// 変数情報（データの転送）のサービス
        /// </summary>
        [AppResource("TransportProfiNetVariableService")]
        public ITransportProfiNetVariableService VariableService;

        /// <summary>
        /// 公開変数グループと引数変数グループリストに存在する変数を更新
        /// </summary>
        /// <param name="param">公開・引数変数グループリストを格納したＪｓｏｎアレイ</param>
        public void UpdateVariableList(JArray param) {
            // The array passes through unchanged with no null check, and the method returns
            // nothing.
            VariableService.UpdateVariableList(param);
        }
    }
}
