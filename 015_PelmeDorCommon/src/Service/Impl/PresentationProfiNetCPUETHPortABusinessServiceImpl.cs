/*
 * Returns the CPU Ethernet port in display form as a JSON token by passing the call straight to
 * the PortService field. The AppResource attribute ties that field to the resource named
 * PresentationProfiNetCPUETHPortAService.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl {
    /// <summary>
    /// ＣＰＵＥＴＨポート（表示）ビジネス・サービスのインプリメンテーション
    /// </summary>
    [AppService(Name = "PresentationProfiNetCPUETHPortABusinessService", Type = typeof(IPresentationProfiNetCPUETHPortABusinessService))]
    public class PresentationProfiNetCPUETHPortABusinessServiceImpl : IPresentationProfiNetCPUETHPortABusinessService {
        /// <summary>
        /// ＣＰＵＥＴＨポート情報（表示）のサービス
        /// </summary>
        [AppResource("PresentationProfiNetCPUETHPortAService")]
        public IPresentationProfiNetCPUETHPortAService PortService;

        /// <summary>
        /// ＣＰＵＥＴＨポートを取得
        /// </summary>
        /// <returns>ＣＰＵＥＴＨポートを格納したＪｓｏｎトーク</returns>
        public JToken GetPort() {
            // No parameter is taken and nothing is checked, and an unset PortService throws
            // NullReferenceException.
            return PortService.GetPort();
        }
    }
}
