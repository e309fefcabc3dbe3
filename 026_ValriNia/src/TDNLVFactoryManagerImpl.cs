/*
 * Keeps one list-view factory per scan type and routes creation requests to it by the request's
 * ScanType field. Factories are registered with AddFactory: the first one for a scan type is kept,
 * and later ones are logged and dropped. Generate logs and returns null when the type is missing
 * or unknown or when its factory throws, and Dispose disposes every registered factory.
 */
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace ValriNia
{
    /// <summary>
    /// 设备节点列表视图工厂实现
    /// </summary>
    [AppConfig(Name = "TDNLVFactoryManager", Type = typeof(ITDNLVFactoryManager))]
    public class TDNLVFactoryManagerImpl : ITDNLVFactoryManager, IDisposable
    {
        /// <summary>
        /// Keyed by each factory's own ScanType, compared with the default case-sensitive string
        /// comparer.
        /// </summary>
        private Dictionary<string, ITDNLVFactory> FactoryList = new Dictionary<string, ITDNLVFactory>();
        private object lockObj = new object();

        /// <summary>
        /// 添加一个新的设备节点列表视图工厂
        /// </summary>
        /// <param name="param">添加设备节点列表视图工厂参数</param>
        public void AddFactory(ITDNLVFactory param)
        {
            if (param == null)
            {
                log.Error($"无法获取需要添加的设备节点列表视图工厂");
                return;
            }
            string scanType = param.ScanType;
            if (scanType == null || scanType.Length < 1)
            {
                log.Error("无法获取需要添加的设备节点列表视图工厂的扫描类型");
                return;
            }
            lock(lockObj)
            {
                // The check and the Add happen under one lock, so two threads registering the same
                // scan type cannot both get in.
                if (FactoryList.ContainsKey(scanType))
                {
                    log.Error($"指定扫描类型的设备节点列表视图工厂已存在: ScanType: {scanType}");
                    return;
                }
                FactoryList.Add(scanType, param);
            }
        }

        /// <summary>
        /// 生成设备节点列表视图
        /// </summary>
        /// <param name="param">生成设备节点列表视图参数</param>
        /// <returns>设备节点列表视图</returns>
        public ITDNLV Generate(JToken param)
        {
            ITDNLV result = null;
            if (param == null)
            {
                log.Error($"无法获取生成设备节点列表视图的参数");
                return result;
            }
            string scanType = param.Value<string>("ScanType");
            if (scanType == null || scanType.Length < 1)
            {
                log.Error($"无法获取生成设备节点列表视图的扫描类型: GenerateParam: {param.ToString()}");
                return result;
            }
            lock (lockObj)
            {
                if (FactoryList.ContainsKey(scanType))
                {
                    ITDNLVFactory factory = FactoryList[scanType];
                    try
                    {
                        // The whole request token is passed on, so the factory also sees fields
                        // other than ScanType; the lock is still held, so factory calls run one at
                        // a time.
                        result = factory.Generate(param);
                    }
                    catch(Exception ex)
                    {
                        log.Error(ex, $"生成设备节点列表视图时发生错误: GenerateParam: {param?.ToString()}");
                    }
                }
                else
                {
                    log.Error($"指定扫描类型的设备节点列表视图工厂不存在: ScanType: {scanType}");
                }
            }
            return result;
        }

        #region IDispose实现

        /// <summary>
        /// 释放设备节点列表视图管理器资源
        /// </summary>
        public void Dispose()
        {
            if (FactoryList != null)
            {
                foreach (string scanType in FactoryList.Keys)
                {
                    ITDNLVFactory factory = FactoryList[scanType];
                    try
                    {
                        // Each factory is disposed in its own try, so one failure is logged and
                        // the rest are still disposed.
                        factory.Dispose();
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, $"销毁设备节点列表视图工厂时发生错误: ScanType: {scanType}");
                    }
                }
                FactoryList.Clear();
                FactoryList = null;
                lockObj = null;
            }
        }

        #endregion

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
