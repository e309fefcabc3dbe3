/*
 * Updates a CPU from a JSON token by passing it to CPUService, the resource named
 * TransportProfiNetCPUBService.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// ＣＰＵ（データの転送）ビジネス・サービスのインプリメンテーション
    /// </summary>
    [AppService(Name = "TransportProfiNetCPUBBusinessService", Type = typeof(ITransportProfiNetCPUBBusinessService))]
    public class TransportProfiNetCPUBBusinessServiceImpl : ITransportProfiNetCPUBBusinessService {
        /// <summary>
        /// ＣＰＵ情報（データの転送）のサービス
        /// </summary>
        [AppResource("TransportProfiNetCPUBService")]
        public ITransportProfiNetCPUBService CPUService;

        /// <summary>
        /// ＣＰＵ（同期機能）を更新
        /// </summary>
        /// <param name="param">ＣＰＵの情報を格納したＪｓｏｎトーク</param>
        public void UpdateCPU(JToken param) {
            // Nothing is validated or returned here. Exceptions from the inner service propagate
            // to the caller, and an unset CPUService throws NullReferenceException.
            CPUService.UpdateCPU(param);
        }
    }
}
