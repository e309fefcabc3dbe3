/*
 * Decides whether a device record matches the current filter. ApplyFilter deep-copies the filter
 * JSON and rebuilds a lookup from each entry of its DeviceTypeList, mapping Product to the
 * DeviceType values listed for it. IsFilter answers true only when the record's Product and
 * DeviceType pair is in that lookup. Records or nodes lacking either field are logged and reported
 * as not filtered. The filter copy and the lookup are changed under lockObj.
 */
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace ValriNia
{
    /// <summary>
    /// 设备文件管理器实现
    /// </summary>
    [AppConfig(Name = "TDNFManager", Type = typeof(ITDNFManager))]
    public class TDNFManagerImpl : ITDNFManager, IDisposable
    {
        private JToken __CurrentFilter;
        /// <summary>
        /// Maps Product to device types; keys from earlier filters stay with empty lists after a
        /// new filter is applied, and those products then report false.
        /// </summary>
        private Dictionary<string, List<string>> FilterBuffer;
        /// <summary>
        /// 当前过滤器设置
        /// </summary>
        public JToken CurrentFilter
        {
            get
            {
                return __CurrentFilter;
            }
            set
            {
                // Setting goes through ApplyFilter, so a null value is logged and ignored rather
                // than stored.
                ApplyFilter(value);
            }
        }

        /// <summary>
        /// 应用过滤器设置
        /// </summary>
        /// <param name="param">应用过滤器设置参数</param>
        public void ApplyFilter(JToken param)
        {
            if (param == null)
            {
                log.Error("无法获取需要应用的过滤器");
                return;
            }
            lock (lockObj)
            {
                // Deep copy, so later edits to the caller's token do not change the filter until
                // ApplyFilter is called again.
                __CurrentFilter = param.DeepClone();
                UpdateFilterBuffer();
            }
        }

        /// <summary>
        /// 检查指定的设备数据是否被当前过滤器设置过滤
        /// </summary>
        /// <param name="param">应用设备数据</param>
        /// <returns>是否被过滤</returns>
        public bool IsFilter(JToken param)
        {
            bool result = false;
            if (param == null)
            {
                log.Error("无法获取需要判断是否过滤的设备数据");
                return result;
            }
            string project = param.Value<string>("Product");
            if (project == null || project.Length < 1)
            {
                log.Error($"无法获取设备数据的项目: TDD: {param.ToString()}");
                return result;
            }
            string deviceType = param.Value<string>("DeviceType");
            if (deviceType == null || deviceType.Length < 1)
            {
                log.Error($"无法获取设备数据的设备类型: TDD: {param.ToString()}");
                return result;
            }
            // Before any filter has been applied the lookup is null and every record reports
            // false.
            if (FilterBuffer != null)
            {
                lock (lockObj)
                {
                    if (FilterBuffer.ContainsKey(project))
                    {
                        List<string> projectBuffer = FilterBuffer[project];
                        // Matching uses the default string equality, so both fields must match
                        // exactly, including case.
                        result = projectBuffer.Contains(deviceType);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 检查指定的设备数据是否被当前过滤器设置过滤
        /// </summary>
        /// <param name="param">应用设备数据节点</param>
        /// <returns>是否被过滤</returns>
        public bool IsFilter(ITDN param)
        {
            bool result = false;
            if (param == null)
            {
                log.Error($"无法获取需要判断是否符合过滤器的设备节点");
                return result;
            }
            // The node's Tag must carry the device record as a JToken; any other Tag makes the
            // node count as not filtered.
            JToken tdd = param.Tag as JToken;
            if (tdd == null)
            {
                log.Error("无法获取设备节点的JSON对象");
                return result;
            }
            result = IsFilter(tdd);
            return result;
        }

        /// <summary>
        /// 释放应用程序资源
        /// </summary>
        public void Dispose()
        {
            DeleteFilterBuffer();
            __CurrentFilter = null;
            lockObj = null;
        }

        private void DeleteFilterBuffer()
        {
            if (FilterBuffer != null)
            {
                foreach (string projectType in FilterBuffer.Keys)
                {
                    List<string> projectList = FilterBuffer[projectType];
                    projectList.Clear();
                }
                FilterBuffer.Clear();
                FilterBuffer = null;
            }
        }

        /// <summary>
        /// Unlike DeleteFilterBuffer this keeps the dictionary and its keys and only empties the
        /// lists.
        /// </summary>
        private void ClearFilterBuffer()
        {
            if (FilterBuffer != null)
            {
                foreach (string projectType in FilterBuffer.Keys)
                {
                    List<string> projectList = FilterBuffer[projectType];
                    projectList.Clear();
                }
            }
        }

        private void CreateFilterBuffer()
        {
            if (FilterBuffer == null)
            {
                FilterBuffer = new Dictionary<string, List<string>>();
            }
            if (__CurrentFilter != null)
            {
                // A missing or empty DeviceTypeList leaves no device types in the lookup, so
                // nothing is filtered. Example: entries {Product A, DeviceType x} and {A, y} give
                // A → [x, y]; a record with A and y is filtered, one with A and z is not.
                JArray deviceTypeList = __CurrentFilter["DeviceTypeList"] as JArray;
                if (deviceTypeList != null && deviceTypeList.Count > 0)
                {
                    foreach (JToken tdd in deviceTypeList)
                    {
                        string project = tdd.Value<string>("Product");
                        string deviceType = tdd.Value<string>("DeviceType");
                        List<string> projectBuffer = null;
                        if (FilterBuffer.ContainsKey(project))
                        {
                            projectBuffer = FilterBuffer[project];
                        }
                        else
                        {
                            projectBuffer = new List<string>();
                            FilterBuffer.Add(project, projectBuffer);
                        }
                        // A type listed twice in the filter is added twice; Contains gives the
                        // same answer either way.
                        projectBuffer.Add(deviceType);
                    }
                }
            }
        }

        /// <summary>
        /// Runs with lockObj held by ApplyFilter, so IsFilter never sees the lists part-way through
        /// a rebuild.
        /// </summary>
        private void UpdateFilterBuffer()
        {
            ClearFilterBuffer();
            CreateFilterBuffer();
        }

        private object lockObj = new object();
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
