/*
 * Serves GSD check reports under /GSD/Check by handing each call to the GSDCheckReporter resource.
 * AddReport passes a JToken on, ClearReportList and GetReportList take no parameter, and the list
 * comes back as a JArray. GSDXSDCheckerImpl posts every report it builds to the AddReport URI
 * through its event server client.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Controller
{
    /// <summary>
    /// 报告器控制器
    /// </summary>
    [AppController("/GSD/Check")]
    public class GSDCheckReporterController
    {
        [AppResource("GSDCheckReporter")]
        public Service.IGSDCheckReporter Reporter;

        /// <summary>
        /// 添加报告
        /// </summary>
        [AppUri("AddReport")]
        public void AddReport([AppParameter] JToken param)
        {
            Reporter.AddReport(param);
        }

        /// <summary>
        /// 清除报告
        /// </summary>
        [AppUri("ClearReportList")]
        public void ClearReportList()
        {
            Reporter.ClearReportList();
        }

        /// <summary>
        /// 获取报告
        /// </summary>
        [AppUri("GetReportList")]
        public JArray GetReportList()
        {
            return Reporter.GetReportList();
        }
    }
}
