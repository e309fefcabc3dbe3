/*
 * Keeps one list-view factory per scan type and hands each generation request to the factory
 * registered for the request's "ScanType". AddFactory fills a dictionary under a lock, and
 * Generate looks up the factory under the same lock and passes it the caller's whole JSON
 * parameter. Problems are logged and end in an early return or a null result, and factory
 * exceptions are caught rather than passed on. Dispose disposes every registered factory and then
 * sets the dictionary and the lock object to null, so later AddFactory or Generate calls throw,
 * because locking a null object raises ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.Framework.Impl
{
    [AppConfig(Name = "TDDLVFactoryManager", Type = typeof(ITDDLVFactoryManager))]
    public class TDDLVFactoryManagerImpl : ITDDLVFactoryManager, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        // 变量和属性

        private object lockObj = new object();
        /// <summary>
        /// Key is the factory's own ScanType string, so each scan type maps to at most one factory.
        /// </summary>
        private Dictionary<string, ITDDLVFactory> __ScanTypeDictionary = new Dictionary<string, ITDDLVFactory>();

        // 方法

        public void AddFactory(ITDDLVFactory param)
        {
            if (param == null)
            {
                log.Error("无法获取需要添加的设备数据列表视图工厂");
                return;
            }

            string __ScanType = param.ScanType;
            // A factory whose ScanType is null or empty is logged and not registered.
            if (string.IsNullOrEmpty(__ScanType))
            {
                log.Error("无法获取需要添加的设备数据列表视图工厂的扫描类型");
                return;
            }

            lock (lockObj)
            {
                // The first factory registered for a scan type wins, and a later one with the same
                // ScanType is only logged and is never stored or disposed here.
                if (__ScanTypeDictionary.ContainsKey(__ScanType))
                {
                    log.Error("指定扫描类型的设备数据列表视图工厂已存在: ScanType: " + __ScanType);
                }
                else
                {
                    __ScanTypeDictionary.Add(__ScanType, param);
                }
            }
        }

        public ITDDLV Generate(JToken param)
        {
            ITDDLV __TDDLV = null;
            if (param == null)
            {
                log.Error("无法获取生成设备数据列表视图的参数");
                return __TDDLV;
            }

            // Value<string> yields null when "ScanType" is absent, so a missing key and an empty
            // string both end here with a null result.
            string __ScanType = param.Value<string>("ScanType");
            if (string.IsNullOrEmpty(__ScanType))
            {
                log.Error("无法获取生成设备数据列表视图的扫描类型: GenerateParam: " + param.ToString());
                return __TDDLV;
            }

            lock (lockObj)
            {
                if (__ScanTypeDictionary.ContainsKey(__ScanType))
                {
                    ITDDLVFactory __factory = __ScanTypeDictionary[__ScanType];

                    // The factory runs while the lock is held, so a slow factory also holds up
                    // AddFactory and other Generate calls. If it throws, the error is logged with
                    // the factory's full type name and null is returned.
                    try
                    {
                        __TDDLV = __factory.Generate(param);
                    }
                    catch (Exception ex)
                    {
                        Type __factoryClz = __factory.GetType();
                        string __factoryName = __factoryClz.FullName;

                        var sb0 = new System.Text.StringBuilder("生成设备数据列表视图时发生错误: ITDDLVFactory: ");
                        sb0.Append(__factoryName);
                        log.Error(ex, sb0.ToString());
                    }
                }
                else
                {
                    log.Error("指定扫描类型的设备数据列表视图工厂不存在: ScanType: " + __ScanType);
                }
            }

            return __TDDLV;
        }

        public void Dispose()
        {
            // Dispose takes no lock. A second call finds the dictionary null and does nothing.
            if (__ScanTypeDictionary != null)
            {
                foreach (string __ScanType in __ScanTypeDictionary.Keys)
                {
                    ITDDLVFactory __factory = __ScanTypeDictionary[__ScanType];

                    try
                    {
                        __factory.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Type __factoryClz = __factory.GetType();
                        string __factoryName = __factoryClz.FullName;

                        var sb0 = new System.Text.StringBuilder("销毁设备数据列表视图工厂时发生错误: ITDDLVFactory: ");
                        sb0.Append(__factoryName);
                        log.Error(ex, sb0.ToString());
                    }
                }
                // The dictionary is only emptied after the loop, because removing entries while
                // enumerating Keys would throw.
                __ScanTypeDictionary.Clear();

                __ScanTypeDictionary = null;
                lockObj = null;
            }
        }
    }
}
