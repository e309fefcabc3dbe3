/*
 * Writes sync network card information from a JSON token into the port's sync card address by
 * delegating to PortService, the resource named TransportProfiNetCPUETHPortDService.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// ＣＰＵＥＴＨポート（データの転送）ビジネス・サービスのインプリメンテーション
    /// </summary>
    [AppService(Name = "TransportProfiNetCPUETHPortDBusinessService", Type = typeof(ITransportProfiNetCPUETHPortDBusinessService))]
    public class TransportProfiNetCPUETHPortDBusinessServiceImpl : ITransportProfiNetCPUETHPortDBusinessService {
        /// <summary>
        /// ＣＰＵＥＴＨポート情報（データの転送）のサービス
        /// </summary>
        [AppResource("TransportProfiNetCPUETHPortDService")]
        public ITransportProfiNetCPUETHPortDService PortService;

        /// <summary>
        /// 同期ネットカード情報を同期ネットカードアドレスに更新
        /// </summary>
        /// <param name="param">同期ネットカード情報を格納したＪｓｏｎトーク</param>
        public void UpdatePort(JToken param) {
            // The token is forwarded unchanged and nothing is returned, so failures surface only
            // as exceptions from the inner service.
            PortService.UpdatePort(param);
        }
    }
}
