/*
 * Keeps a two-level registry of ITDIFactory instances, keyed first by scan type and then by scan
 * protocol, and routes raw byte buffers to the matching factory for parsing. AddFactory fills the
 * registry and TryParse reads it, both under the same lock object, so a registration and a lookup
 * never overlap. TryParse stamps the scan type and protocol onto any non-null result before
 * returning it, and returns null on every failure. Dispose is the final call: it disposes every
 * registered factory, empties both dictionary levels, then sets the outer dictionary and the lock
 * object to null.
 */
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Text;

namespace ValriNia.Framework.Impl
{
    /// <summary>
    /// 设备项工厂管理器接口实现类
    /// </summary>
    [AppConfig(Name = "TDIFactoryManager", Type = typeof(ITDIFactoryManager))]
    public class TDIFactoryManagerImpl : ITDIFactoryManager
    {
        /// <summary>
        /// Shared monitor for every read and write of __ScanTypeDictionary and its inner protocol
        /// dictionaries; Dispose sets it to null.
        /// </summary>
        private object lockObj = new object();

        /// <summary>
        /// 日志接口
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 扫描类型字典
        /// </summary>
        private Dictionary<String, Object> __ScanTypeDictionary = new Dictionary<String, Object>();

        /// <summary>
        /// 添加设备项工厂
        /// </summary>
        /// <param name="param">设备项工厂</param>
        public void AddFactory(ITDIFactory param)
        {
            // A null factory is logged and ignored rather than thrown, so the caller gets no
            // signal beyond the log entry.
            if (param == null)
            {
                log.Error("无法获取需要添加的设备项工厂");
                return;
            }
            //添加设备项工厂
            //扫描类型
            String scanType = param.ScanType;
            //判断扫描类型
            if (string.IsNullOrEmpty(scanType))
            {
                // The runtime type's full name is the only way to identify the factory in the log,
                // since it supplied no scan type.
                Type type = param.GetType();
                String typeName = type.FullName;
                //为空
                log.Error(new StringBuilder().Append("设备项工厂的扫描类型不允许为空: [")
                    .Append(typeName).Append("]").ToString());
                return;
            }
            //扫描协议
            String scanProtocol = param.ScanProtocol;
            //判断扫描协议
            if (string.IsNullOrEmpty(scanProtocol))
            {
                Type type = param.GetType();
                String typeName = type.FullName;
                //为空
                log.Error(new StringBuilder("设备项工厂的扫描协议不允许为空: [").Append(typeName).Append("]").ToString());
                return;
            }
            // Finding or creating the inner dictionary and checking for a duplicate must happen in
            // one locked step; otherwise two registrations for a new scan type could each create
            // an inner dictionary, and the second Add on the outer dictionary would throw.
            lock (this.lockObj)
            {
                Dictionary<String, ITDIFactory> scanProtocolDictionary = null;
                //判断扫描类型字典中是否存指定的扫描类型
                if (this.__ScanTypeDictionary.ContainsKey(scanType))
                {
                    // The outer dictionary stores its values as Object, so the inner dictionary is
                    // recovered with an as-cast; a value of any other type yields null and is
                    // caught by the check below.
                    scanProtocolDictionary = this.__ScanTypeDictionary[scanType] as Dictionary<String, ITDIFactory>;
                }
                else
                {
                    //扫描类型字典中不存在指定的扫描类型
                    scanProtocolDictionary = new Dictionary<String, ITDIFactory>();
                    // For a first-seen scan type the new inner dictionary is empty, so the
                    // duplicate check below cannot reject the factory.
                    this.__ScanTypeDictionary.Add(scanType, scanProtocolDictionary);
                }
                //判断是否为null
                if (scanProtocolDictionary == null)
                {
                    // Reached only when an existing entry for this scan type is not a
                    // Dictionary<String, ITDIFactory>.
                    log.Error("无法获取通信协议字典");
                    return;
                }
                //判断是否存在指定的扫描协议
                if (scanProtocolDictionary.ContainsKey(scanProtocol))
                {
                    // The first factory registered for a scan type and protocol pair wins; a later
                    // one with the same pair is logged and dropped, not swapped in. Example: two
                    // factories that both report ScanType "A" and ScanProtocol "P" leave only the
                    // first in the registry.
                    Type type = param.GetType();
                    String typeName = type.FullName;
                    //存在重复的扫描协议
                    log.Error(new StringBuilder("指定的设备项工厂已存在: {Type: [")
                        .Append(typeName)
                        .Append("], ScanType: [")
                        .Append(scanType)
                        .Append("], ScanProtocol: [")
                        .Append(scanProtocol)
                        .Append("]}").ToString());
                    return;
                }
                //添加
                scanProtocolDictionary.Add(scanProtocol, param);
                //输出添加成功信息
                Type type1 = param.GetType();
                String typeName1 = type1.FullName;
                //添加成功
                log.Debug(new StringBuilder("添加设备项工厂: {ITDIFactory: [")
                    .Append(typeName1)
                    .Append("], ScanType: [")
                    .Append(scanType)
                    .Append("], ScanProtocol: [")
                    .Append(scanProtocol)
                    .Append("]}").ToString());
            }
        }

        /// <summary>
        /// 尝试解析设备项数据
        /// </summary>
        /// <param name="scanType">扫描类型</param>
        /// <param name="scanProtocol">扫描协议</param>
        /// <param name="bytes">需要解析的数据</param>
        /// <returns>解析出的设备项数据</returns>
        public JToken TryParse(String scanType, String scanProtocol, Byte[] bytes)
        {
            // Stays null on every failure path, so null is the single outcome for bad arguments,
            // an unknown type or protocol, a parser exception, or a parser that itself returned
            // null.
            JToken result = null;
            //判断扫描类型
            if (string.IsNullOrEmpty(scanType))
            {
                log.Error("扫描类型不允许为空");
                return result;
            }
            //判断扫描协议
            if (string.IsNullOrEmpty(scanProtocol))
            {
                log.Error("扫描协议不允许为空");
                return result;
            }
            //判断需要解析的数据流
            if (bytes == null || bytes.Length < 1)
            {
                // An empty buffer is rejected just like a null one, so factories are never called
                // with zero bytes.
                log.Error("无法获取需要解析的数据流");
                return result;
            }
            // The factory's TryParse runs while the lock is held, so a slow parser delays
            // AddFactory and every other TryParse call until it returns.
            lock (this.lockObj)
            {
                //判断扫描类型字典中是否存在指定的扫描类型
                if (this.__ScanTypeDictionary.ContainsKey(scanType))
                {
                    //存在
                    Dictionary<String, ITDIFactory> scanProtocolDictionary = this.__ScanTypeDictionary[scanType] as Dictionary<String, ITDIFactory>;
                    //判断通信协议字典中是否存在指定的扫描协议
                    if (scanProtocolDictionary.ContainsKey(scanProtocol))
                    {
                        //获取工厂
                        ITDIFactory factory = scanProtocolDictionary[scanProtocol];
                        //尝试解析
                        try
                        {
                            // If the factory throws, the assignment never happens and result stays
                            // null; the catch below logs the factory type and the method still
                            // returns normally.
                            result = factory.TryParse(bytes);
                            // The two keys are written onto the token the factory returned and
                            // overwrite any ScanType or ScanProtocol it already set. Example:
                            // parsing under type "A" and protocol "P" yields a token whose
                            // ScanType is "A" and whose ScanProtocol is "P".
                            if (result != null)
                            {
                                //添加到结果中
                                result["ScanType"] = scanType;
                                result["ScanProtocol"] = scanProtocol;
                            }
                        }
                        catch (Exception e)
                        {
                            Type type = factory.GetType();
                            String typeName = type.FullName;
                            //尝试解析时发生错误
                            log.Error(e, new StringBuilder("尝试解析设备项数据时发生错误: {ScanType: [")
                                .Append(scanType)
                                .Append("], ScanProtocol: [")
                                .Append(scanProtocol)
                                .Append("], Type: [")
                                .Append(typeName)
                                .Append("]}").ToString());
                        }
                    }
                    else
                    {
                        //不存在
                        log.Error(new StringBuilder("指定的扫描协议不存在: {ScanType: [")
                            .Append(scanType)
                            .Append("], ScanProtocol: [")
                            .Append(scanProtocol)
                            .Append("]}").ToString());
                    }
                }
                else
                {
                    //不存在
                    log.Error(new StringBuilder("指定的扫描类型不存在: [")
                        .Append(scanType)
                        .Append("]").ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            // After the first Dispose the dictionary is null, so a repeated call skips straight to
            // nulling the lock.
            if (this.__ScanTypeDictionary != null)
            {
                //判断扫描类型字典集合中是否存在项
                if (this.__ScanTypeDictionary.Count > 0)
                {
                    // Each inner dictionary is cleared only after its own loop finishes, and the
                    // outer one only after all of them, so no dictionary is modified while it is
                    // being enumerated.
                    foreach (String scanType in this.__ScanTypeDictionary.Keys)
                    {
                        Dictionary<String, ITDIFactory> scanProtocolDictionary = this.__ScanTypeDictionary[scanType] as Dictionary<String, ITDIFactory>;

                        if (scanProtocolDictionary.Count > 0)
                        {
                            foreach (String scanProtocol in scanProtocolDictionary.Keys)
                            {
                                ITDIFactory value = scanProtocolDictionary[scanProtocol];
                                // Each factory's Dispose is wrapped separately, so one that throws
                                // is logged and the remaining factories are still disposed.
                                try
                                {
                                    //销毁工厂对象
                                    value.Dispose();
                                }
                                catch (Exception e)
                                {
                                    Type type = value.GetType();
                                    String typeName = type.FullName;
                                    //销毁工厂对象时发生错误
                                    log.Error(e, new StringBuilder("销毁设备项工厂时发生错误: Type: [")
                                        .Append(typeName)
                                        .Append("]").ToString());
                                }
                            }
                            //清空扫描协议字典集合
                            scanProtocolDictionary.Clear();
                        }
                    }
                    //清空扫描类型字典集合
                    this.__ScanTypeDictionary.Clear();
                }
                this.__ScanTypeDictionary = null;
            }
            this.lockObj = null;
        }
    }
}
