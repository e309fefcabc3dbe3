/*
 * Collects GSD check reports in memory and hands them out as one batch. AddReport appends each
 * token to a private list. GetReportList copies the list into a JArray and empties it, and
 * ClearReportList drops pending reports without reading them. After Dispose the list is null: all
 * three methods then do nothing, and GetReportList returns null.
 */
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.GSD.Service.Impl
{
    /// <summary>
    /// GSD检查报告者实现类
    /// </summary>
    [AppService(
            Name = "GSDCheckReporter",
            Type = typeof(IGSDCheckReporter)
        )]
    public class GSDCheckReporterImpl : IGSDCheckReporter, IDisposable
    {
        private readonly static NLog.Logger log = LogManager.GetCurrentClassLogger();

        #region 变量

        /// <summary>
        /// Becomes null only in Dispose, which is why every method tests it before use.
        /// </summary>
        private List<JToken> ReportList = new List<JToken>();

        #endregion

        #region IGSDCheckReporter 成员

        /// <summary>
        /// 添加GSD检查报告
        /// </summary>
        /// <param name="param">GSD检查报告</param>
        public void AddReport(JToken param)
        {
            log.Debug("添加GSD检查报告...");

            if (ReportList != null)
            {
                ReportList.Add(param);
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 清空GSD检查报告列表
        /// </summary>
        public void ClearReportList()
        {
            log.Debug("清空变量列表...");

            if (ReportList != null)
            {
                ReportList.Clear();
            }

            log.Debug("清理完成");
        }

        /// <summary>
        /// 获取GSD检查报告列表
        /// </summary>
        /// <returns>GSD检查报告列表（Json数组格式）</returns>
        public JArray GetReportList()
        {
            log.Debug("获取GSD检查报告列表...");

            // Null rather than an empty array is returned when nothing is pending, so callers must
            // handle null.
            JArray reportJArray = null;

            if (ReportList != null)
            {
                if (ReportList.Count > 0)
                {
                    reportJArray = new JArray();
                    foreach (var reportJToken in ReportList)
                    {
                        reportJArray.Add(reportJToken);
                    }

                    // Reading drains the list, so a second call with no reports added in between
                    // returns null.
                    ReportList.Clear();
                }
            }

            log.Debug("检查完成");
            return reportJArray;
        }

        #endregion

        #region IDisposable 成员

        /// <summary>
        /// 清理
        /// </summary>
        public void Dispose()
        {
            if (ReportList != null)
            {
                if (ReportList.Count > 0)
                {
                    ReportList.Clear();
                }

                // With the list set to null, later AddReport calls drop their reports without any
                // error.
                ReportList = null;
            }
        }

        #endregion
    }
}
