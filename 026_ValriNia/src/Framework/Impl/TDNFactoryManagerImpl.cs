/*
 * Registers device node factories in a four-level map keyed by scan type, scan protocol, product
 * family and factory name, and uses it to pick exactly one factory for a device data JSON and have
 * it build a node. AddFactory creates the intermediate maps as needed and refuses a second factory
 * under the same four keys. TryGenerate reads the same four keys from the data's ScanType,
 * ScanProtocol, ProductFamily and TDNFactory fields. Lookups and additions share lockObj, but the
 * chosen factory's TryGenerate runs after the lock has been released. Dispose disposes every
 * factory and clears each level before dropping the map.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.Config.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace ValriNia.Framework.Impl
{
    /// <summary>
    /// 设备节点工厂编排器实现类。
    /// </summary>
    [AppConfig(Name = "TDNFactoryManager", Type = typeof(ITDNFactoryManager))]
    public class TDNFactoryManagerImpl : ITDNFactoryManager, IDisposable
    {
        //==============================================================

        #region 定义字段

        // 日志器
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Only the innermost level is typed Dictionary&lt;String, ITDNFactory&gt;; the outer
        /// levels are Dictionary&lt;String, Object&gt;, and each step down casts with as.
        /// </summary>
        private Dictionary<String, Object> __ScanTypeDictionary = new Dictionary<string, object>();

        /// <summary>
        /// Guards the map for AddFactory and the lookup part of TryGenerate; Dispose sets it to
        /// null.
        /// </summary>
        private object lockObj = new object();
        #endregion
        // 定义字段
        //==============================================================

        #region ITDNFactoryManager 成员

        /// <summary>
        /// 添加设备节点工厂
        /// </summary>
        /// <param name="param">设备节点工厂</param>
        public void AddFactory(ITDNFactory param)
        {
            // All four keys must be non-empty; each failed check logs the keys already read and
            // returns without registering anything.
            if (param == null)
            {
                log.Error("无法获取需要添加的设备节点工厂");
                return;
            }

            String scanType = param.ScanType;
            if (String.IsNullOrEmpty(scanType))
            {
                var fn = param.GetType().FullName;
                log.Error("无法获取需要添加的设备节点工厂的扫描类型: ITDNFactory: " + fn);
                return;
            }

            String scanProtocol = param.ScanProtocol;
            if (String.IsNullOrEmpty(scanProtocol))
            {
                var fn = param.GetType().FullName;
                log.Error("无法获取需要添加的设备节点工厂的扫描协议: {ITDNFactory: [" + fn + "], ScanType: [" + scanType + "]}");
                return;
            }

            // The product family forms the third level of the map, below scan type and protocol.
            String productFamily = param.ProductFamily;
            if (String.IsNullOrEmpty(productFamily))
            {
                var fn = param.GetType().FullName;
                log.Error("无法获取需要添加的设备节点工厂的产品族: {ITDNFactory: [" + fn + "], ScanType: [" + scanType + "], ScanProtocol: [" + scanProtocol + "]}");
                return;
            }

            // The factory's Name is the innermost key and must match the TDNFactory field of the
            // device data that should select this factory.
            String nameStr = param.Name;
            if (String.IsNullOrEmpty(nameStr))
            {
                var fn = param.GetType().FullName;
                log.Error("无法获取需要添加的设备节点工厂的名称: {ITDNFactory: [" + fn + "], ScanType: [" + scanType
                    + "], ScanProtocol: [" + scanProtocol + "], ProductFamily: [" + productFamily + "]}");
                return;
            }

            // Walks down the levels under the lock, creating any scan type, protocol or product
            // family map that does not exist yet.
            lock (lockObj)
            {
                Dictionary<String, Object> scanProtocolDictionary = null;
                if (__ScanTypeDictionary.ContainsKey(scanType))
                {
                    scanProtocolDictionary = __ScanTypeDictionary[scanType] as Dictionary<String, Object>;
                }
                else
                {
                    scanProtocolDictionary = new Dictionary<String, Object>();
                    __ScanTypeDictionary.Add(scanType, scanProtocolDictionary);
                }

                Dictionary<String, Object> productFamilyDictionary = null;
                if (scanProtocolDictionary.ContainsKey(scanProtocol))
                {
                    productFamilyDictionary = scanProtocolDictionary[scanProtocol] as Dictionary<String, Object>;
                }
                else
                {
                    productFamilyDictionary = new Dictionary<String, Object>();
                    scanProtocolDictionary.Add(scanProtocol, productFamilyDictionary);
                }

                // The innermost map links names to factories, so each name is unique within one
                // type, protocol and family.
                Dictionary<String, ITDNFactory> nameDictionary = null;
                if (productFamilyDictionary.ContainsKey(productFamily))
                {
                    nameDictionary = productFamilyDictionary[productFamily] as Dictionary<String, ITDNFactory>;
                }
                else
                {
                    nameDictionary = new Dictionary<String, ITDNFactory>();
                    productFamilyDictionary.Add(productFamily, nameDictionary);
                }

                // A duplicate is rejected: the factory registered first under the four keys stays,
                // and a later one is logged and dropped.
                if (nameDictionary.ContainsKey(nameStr))
                {
                    String fn = param.GetType().FullName;
                    log.Error("指定的设备节点工厂已存在: {ITDNFactory: [" + fn + "], ScanType: [" + scanType 
                        + "], ScanProtocol: [" + scanProtocol + "], ProductFamily: [" + productFamily + "], Name: [" + nameStr + "]}");
                    return;
                }
                nameDictionary.Add(nameStr, param);
            }
        }

        /// <summary>
        /// 尝试生成设备节点。
        /// </summary>
        /// <param name="param">设备数据</param>
        /// <returns>设备节点</returns>
        public ITDN TryGenerate(JToken param)
        {
            // Stays null when a field is missing, no factory matches, or the factory throws or
            // returns nothing.
            ITDN result = null;
            if (param == null)
            {
                log.Error("无法获取需要生成设备节点的设备数据");
                return result;
            }

            // The four lookup keys are read from the device data itself, in the same order as the
            // map levels.
            String scanType = param.Value<String>("ScanType");
            if (String.IsNullOrEmpty(scanType))
            {
                log.Error("无法获取需要生成设备节点的设备数据的扫描类型: TDD: " + param.ToString());
                return result;
            }

            String scanProtocol = param.Value<String>("ScanProtocol");
            if (String.IsNullOrEmpty(scanProtocol))
            {
                log.Error("无法获取需要生成设备节点的设备数据的扫描协议: TDD: " + param.ToString());
                return result;
            }

            String productFamily = param.Value<String>("ProductFamily");
            if (String.IsNullOrEmpty(productFamily))
            {
                log.Error("无法获取需要生成设备节点的设备数据的产品族: TDD: " + param.ToString());
                return result;
            }

            // The factory name comes from the TDNFactory field; for example, data with ScanType
            // "A", ScanProtocol "B", ProductFamily "C" and TDNFactory "D" selects only the factory
            // registered with those same four values.
            String nameStr = param.Value<String>("TDNFactory");
            if (String.IsNullOrEmpty(nameStr))
            {
                log.Error("无法获取需要生成设备节点的设备数据的设备节点工厂名称: TDD: " + param.ToString());
                return result;
            }

            ITDNFactory factory = null;
            // Only the lookup is locked; each missing level logs its own error naming the keys
            // reached so far and leaves factory null.
            lock (lockObj)
            {
                if (__ScanTypeDictionary.ContainsKey(scanType))
                {
                    Dictionary<String, Object> scanProtocolDictionary = __ScanTypeDictionary[scanType] as Dictionary<String, Object>;
                    if (scanProtocolDictionary.ContainsKey(scanProtocol))
                    {
                        Dictionary<String, Object> productFamilyDictionary = scanProtocolDictionary[scanProtocol] as Dictionary<String, Object>;
                        if (productFamilyDictionary.ContainsKey(productFamily))
                        {
                            Dictionary<String, ITDNFactory> nameDictionary = productFamilyDictionary[productFamily] as Dictionary<String, ITDNFactory>;
                            if (nameDictionary.ContainsKey(nameStr))
                            {
                                factory = nameDictionary[nameStr];
                            }
                            else
                            {
                                log.Error("无法获取指定名称的设备节点工厂: {ScanType: [" + scanType + "], ScanProtocol: [" + scanProtocol + "], ProductFamily: [" + productFamily + "], Name: [" + nameStr + "]}");
                            }
                        }
                        else
                        {
                            log.Error("无法获取指定产品族的设备节点工厂名称字典: {ScanType: [" + scanType + "], ScanProtocol: [" + scanProtocol + "], ProductFamily: [" + productFamily + "]}");
                        }
                    }
                    else
                    {
                        log.Error("无法获取指定扫描协议的产品族字典: {ScanType: [" + scanType + "], ScanProtocol: [" + scanProtocol + "]}");
                    }
                }
                else
                {
                    log.Error("无法获取指定扫描类型的扫描协议字典: ScanType: " + scanType);
                }
            }

            // After a failed lookup this second error is written as well, so a miss shows up as
            // two log entries.
            if (factory == null)
            {
                log.Error("未能获取指定的设备节点工厂: {ScanType: [" + scanType + "], ScanProtocol: [" + scanProtocol + "], ProductFamily: [" + productFamily + "], Name: [" + nameStr + "]}");
                return result;
            }

            // The factory is called outside the lock, so a slow TryGenerate does not block
            // registration or other lookups; an exception is logged with all four keys, and the
            // result stays null.
            try
            {
                result = factory.TryGenerate(param);
            }
            catch (Exception e)
            {
                var fn = factory.GetType().FullName;
                log.Error(e, "设备节点工厂生成设备节点时发生错误: {ITDNFactory: [" + fn + "], ScanType: [" + scanType + "], ScanProtocol: [" + scanProtocol + "], ProductFamily: [" + productFamily + "], Name: [" + nameStr + "]}");
            }

            return result;
        }

        #endregion
        // ITDNFactoryManager 成员
        //==============================================================

        #region IDisposable 成员

        public void Dispose()
        {
            // Dispose sets the map to null at the end, so a second call skips all of this and does
            // nothing.
            if (__ScanTypeDictionary != null)
            {
                if (__ScanTypeDictionary.Count > 0)
                {
                    // Walks all four levels; each factory's Dispose is wrapped so that one failure
                    // does not stop the rest.
                    foreach (String i in __ScanTypeDictionary.Keys)
                    {
                        Dictionary<String, Object> scanProtocolDictionary = __ScanTypeDictionary[i] as Dictionary<String, Object>;
                        if (scanProtocolDictionary.Count > 0)
                        {
                            foreach (String j in scanProtocolDictionary.Keys)
                            {
                                Dictionary<String, Object> productFamilyDictionary = scanProtocolDictionary[j] as Dictionary<String, Object>;
                                if (productFamilyDictionary.Count > 0)
                                {
                                    foreach (String k in productFamilyDictionary.Keys)
                                    {
                                        Dictionary<String, ITDNFactory> nameDictionary = productFamilyDictionary[k] as Dictionary<String, ITDNFactory>;
                                        if (nameDictionary.Count > 0)
                                        {
                                            foreach (String l in nameDictionary.Keys)
                                            {
                                                ITDNFactory factory = nameDictionary[l];
                                                try
                                                {
                                                    factory.Dispose();
                                                }
                                                catch (Exception e)
                                                {
                                                    var fn = factory.GetType().FullName;
                                                    log.Error(e, "销毁设备节点工厂时发生错误: {ITDNFactory: [" + fn + "], ScanType: [" + i + "], ScanProtocol: [" + j + "], ProductFamily: [" + k + "], Name: [" + l + "]}");
                                                }
                                            }

                                            // Each level is cleared only after everything below it
                                            // has been handled.
                                            nameDictionary.Clear();
                                        }
                                    }

                                    productFamilyDictionary.Clear();
                                }
                            }

                            scanProtocolDictionary.Clear();
                        }
                    }

                    __ScanTypeDictionary.Clear();
                }

                // After this point AddFactory and TryGenerate must not be called on this instance.
                __ScanTypeDictionary = null;
                lockObj = null;
            }
        }

        #endregion
        // IDisposable 成员
        //==============================================================
    }
}
