/*
 * Updates IP addresses for the parent id it is given by delegating to PortService, the resource
 * named TransportProfiNetCPUETHPortEService.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// ＣＰＵＥＴＨポート（ＩＰアドレス）ビジネス・サービスのインプリメンテーション
    /// </summary>
    [AppService(Name = "TransportProfiNetCPUETHPortEBusinessService", Type = typeof(ITransportProfiNetCPUETHPortEBusinessService))]
    public class TransportProfiNetCPUETHPortEBusinessServiceImpl : ITransportProfiNetCPUETHPortEBusinessService {
        /// <summary>
        /// ＣＰＵＥＴＨポート情報（ＩＰアドレス）のサービス
        /// </summary>
        [AppResource("TransportProfiNetCPUETHPortEService")]
        public ITransportProfiNetCPUETHPortEService PortService;

        /// <summary>
        /// ＩＰアドレスを更新
        /// </summary>
        /// <param name="param">親ＩＤ</param>
        public void UpdateIPAddress(string param) {
            // Only the id crosses this layer, so the addresses to write are decided by the inner
            // service. No result is returned.
            PortService.UpdateIPAddress(param);
        }
    }
}
