/*
 * Groups device nodes into containers held in a three-level index of ScanType, then ScanInterface,
 * then ScanProtocol, where each leaf is a TDNCImpl. AddTDN reads the three keys from the node's
 * Tag JSON, creates any missing level and hands the node to its container. Filter and Clear take a
 * ScanType and a display ScanInterface and ask the "TVSIC" resource for a list of entries. For
 * each entry that names a cached interface and protocol, they query or clear that container, while
 * GetTDN goes straight to one container by all three keys. Index access runs under one lock, and
 * Dispose disposes every container and then releases the index and the resources.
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
    [AppConfig(Name = "TDNCManager", Type = typeof(ITDNCManager))]
    public class TDNCManagerImpl : ITDNCManager, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        // 变量和属性

        private object lockObj = new object();
        /// <summary>
        /// Values are Dictionary&lt;string, object&gt; keyed by ScanInterface, whose values are in
        /// turn Dictionary&lt;string, ITDNC&gt; keyed by ScanProtocol. Each level is read back with
        /// an "as" cast.
        /// </summary>
        private Dictionary<string, object> __ScanTypeDictionary = new Dictionary<string, object>();

        // 对象依赖

        [AppResource("TDSIC")]
        public ITDSIC DSIC;
        /// <summary>
        /// VSIC expands a ScanType plus display ScanInterface into the list of interface and
        /// protocol entries that Filter and Clear walk.
        /// </summary>
        [AppResource("TVSIC")]
        public ITVSIC VSIC;

        // 方法

        public void AddTDN(ITDN param)
        {
            if (param == null)
            {
                log.Error("无法获取需要添加的设备节点");
                return;
            }

            // The node's Tag must be a JToken carrying "ScanType", "ScanInterface" and
            // "ScanProtocol". Otherwise the node is logged and dropped without being indexed.
            JToken __TDD = param.Tag as JToken;
            if (__TDD == null)
            {
                log.Error("无法获取需要添加的设备节点的设备数据对象");
                return;
            }

            // All three keys are read from the node's data rather than passed separately, so the
            // node decides which container it lands in.
            string __ScanType = __TDD.Value<string>("ScanType");
            if (string.IsNullOrEmpty(__ScanType))
            {
                log.Error("无法获取需要添加的设备节点的扫描类型: TDD: " + __TDD.ToString());
                return;
            }

            string __ScanInterface = __TDD.Value<string>("ScanInterface");
            if (string.IsNullOrEmpty(__ScanInterface))
            {
                log.Error("无法获取需要添加的设备节点的扫描接口: TDD: " + __TDD.ToString());
                return;
            }

            string __ScanProtocol = __TDD.Value<string>("ScanProtocol");
            if (string.IsNullOrEmpty(__ScanProtocol))
            {
                log.Error("无法获取需要添加的设备节点的扫描协议: TDD: " + __TDD.ToString());
                return;
            }

            lock (lockObj)
            {
                Dictionary<string, object> __ScanInterfaceDictionary = null;
                if (__ScanTypeDictionary.ContainsKey(__ScanType))
                {
                    __ScanInterfaceDictionary = __ScanTypeDictionary[__ScanType] as Dictionary<string, object>;
                }
                else
                {
                    __ScanInterfaceDictionary = new Dictionary<string, object>();
                    __ScanTypeDictionary.Add(__ScanType, __ScanInterfaceDictionary);
                }

                Dictionary<string, ITDNC> __ScanProtocolDictionary = null;
                if (__ScanInterfaceDictionary.ContainsKey(__ScanInterface))
                {
                    __ScanProtocolDictionary = __ScanInterfaceDictionary[__ScanInterface] as Dictionary<string, ITDNC>;
                }
                else
                {
                    __ScanProtocolDictionary = new Dictionary<string, ITDNC>();
                    __ScanInterfaceDictionary.Add(__ScanInterface, __ScanProtocolDictionary);
                }

                ITDNC __TDNC = null;
                if (__ScanProtocolDictionary.ContainsKey(__ScanProtocol))
                {
                    __TDNC = __ScanProtocolDictionary[__ScanProtocol];
                }
                else
                {
                    // A new container is created only here, so a container exists for a key triple
                    // exactly after a node with those keys has been added.
                    __TDNC = new TDNCImpl();
                    __ScanProtocolDictionary.Add(__ScanProtocol, __TDNC);
                }

                // The node is handed over while the lock is held, so creating the levels and
                // adding the node happen as one step for other callers of this manager.
                __TDNC.AddTDN(param);
            }

            return;
        }

        public JArray Filter(JToken param)
        {
            JArray __list = null;

            if (param == null)
            {
                log.Error("无法获取用于过滤设备数据的参数");
                return null;
            }

            string __ScanType = param.Value<string>("ScanType");
            if (string.IsNullOrEmpty(__ScanType))
            {
                log.Error("无法获取用于过滤设备数据的扫描类型: FilterParam: " + param.ToString());
                return null;
            }

            string __ScanInterface = param.Value<string>("ScanInterface");
            if (string.IsNullOrEmpty(__ScanInterface))
            {
                log.Error("无法获取用于过滤设备数据的显示扫描接口: FilterParam: " + param.ToString());
                return null;
            }

            // VSIC receives a new object with only ScanType and ScanInterface, leaving out other
            // filter fields of the caller's parameter.
            JToken __param = new JObject();
            __param["ScanType"] = __ScanType;
            __param["ScanInterface"] = __ScanInterface;

            JArray __list2 = VSIC.GetRSIList(__param);
            if (__list2 == null)
            {
                return null;
            }
            // A null or empty list from VSIC means there is nothing to filter, and null is
            // returned before the lock is taken.
            if (__list2.Count < 1)
            {
                return null;
            }

            lock (lockObj)
            {
                // An unknown ScanType leaves __list null, which ends in a null result with nothing
                // logged.
                if (__ScanTypeDictionary.ContainsKey(__ScanType))
                {
                    Dictionary<string, object> __ScanInterfaceDictionary = __ScanTypeDictionary[__ScanType] as Dictionary<string, object>;
                    if (__ScanInterfaceDictionary.Count > 0)
                    {
                        __list = new JArray();

                        // Each entry brings its own "ScanInterface" and "ScanProtocol", so one
                        // request can reach several containers. For example, if VSIC returns
                        // [{"ScanInterface":"I1","ScanProtocol":"P"},{"ScanInterface":"I2","ScanProtocol":"Q"}]
                        // for ScanType "A", the containers at A/I1/P and A/I2/Q are queried and
                        // their results are joined in that order.
                        foreach(JToken x in __list2)
                        {
                            string __ScanProtocol = x.Value<string>("ScanProtocol");
                            string __ScanInterface2 = x.Value<string>("ScanInterface");
                            // Entries whose interface has never received a node are skipped
                            // without logging.
                            if (__ScanInterfaceDictionary.ContainsKey(__ScanInterface2))
                            {
                                Dictionary<string, ITDNC> __ScanProtocolDictionary = __ScanInterfaceDictionary[__ScanInterface2] as Dictionary<string, ITDNC>;
                                if (__ScanInterfaceDictionary.Count > 0)
                                {
                                    if (__ScanProtocolDictionary.ContainsKey(__ScanProtocol))
                                    {
                                        ITDNC __TDNC = __ScanProtocolDictionary[__ScanProtocol];
                                        // The container is given the caller's original parameter,
                                        // not the VSIC entry, so any extra filter fields reach
                                        // every container.
                                        JArray __list3 = __TDNC.Filter(param);
                                        if (__list3 != null)
                                        {
                                            if (__list3.Count > 0)
                                            {
                                                foreach(JToken y in __list3)
                                                {
                                                    // Each result is deep-copied, so changes to the
                                                    // items of the returned array do not reach the
                                                    // tokens the container returned.
                                                    JToken z = y.DeepClone();
                                                    __list.Add(z);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }

            // An empty merged result is turned into null, so callers get null both for "nothing
            // matched" and for the error cases above.
            if (__list != null)
            {
                if (__list.Count > 0)
                {
                    return __list;
                }
            }

            return null;
        }

        public ITDN GetTDN(JToken param)
        {
            ITDN __TDN = null;

            if (param == null)
            {
                log.Error("无法获取用于获取设备节点的参数");
                return __TDN;
            }

            string __ScanType = param.Value<string>("ScanType");
            if (string.IsNullOrEmpty(__ScanType))
            {
                log.Error("无法获取用于获取设备节点的扫描类型: GetTDNParam: " + param.ToString());
                return __TDN;
            }

            // GetTDN needs all three keys and, unlike Filter, does not consult VSIC, so
            // ScanInterface must be the exact key that AddTDN stored.
            string __ScanProtocol = param.Value<string>("ScanProtocol");
            if (string.IsNullOrEmpty(__ScanProtocol))
            {
                log.Error("无法获取用于获取设备节点的扫描协议: GetTDNParam: " + param.ToString());
                return __TDN;
            }

            string __ScanInterface = param.Value<string>("ScanInterface");
            if (string.IsNullOrEmpty(__ScanInterface))
            {
                log.Error("无法获取用于获取设备节点的扫描接口: GetTDNParam: " + param.ToString());
                return __TDN;
            }

            lock (lockObj)
            {
                // An unknown ScanType returns null with nothing logged, while each miss at a lower
                // level is logged with the keys that were used.
                if (__ScanTypeDictionary.ContainsKey(__ScanType))
                {
                    Dictionary<string, object> __ScanInterfaceDictionary = __ScanTypeDictionary[__ScanType] as Dictionary<string, object>;
                    if (__ScanInterfaceDictionary.Count > 0)
                    {
                        if (__ScanInterfaceDictionary.ContainsKey(__ScanInterface))
                        {
                            Dictionary<string, ITDNC> __ScanProtocolDictionary = __ScanInterfaceDictionary[__ScanInterface] as Dictionary<string, ITDNC>;
                            if (__ScanProtocolDictionary.Count > 0)
                            {
                                if (__ScanProtocolDictionary.ContainsKey(__ScanProtocol))
                                {
                                    ITDNC __TDNC = __ScanProtocolDictionary[__ScanProtocol];
                                    // The container receives the caller's whole parameter and
                                    // picks the node itself, and its result, which may be null, is
                                    // returned unchanged.
                                    __TDN = __TDNC.GetTDN(param);
                                }
                                else
                                {
                                    var sb = new System.Text.StringBuilder("指定扫描协议的设备节点缓存不存在: {ScanType: [");
                                    sb.Append(__ScanType);
                                    sb.Append("], ScanInterface: [");
                                    sb.Append(__ScanInterface);
                                    sb.Append("], ScanProtocol: [");
                                    sb.Append(__ScanProtocol);
                                    sb.Append("]}");
                                    log.Error(sb.ToString());
                                }
                            }
                            else
                            {
                                var sb = new System.Text.StringBuilder("指定扫描接口的扫描协议字典为空: {ScanType: [");
                                sb.Append(__ScanType);
                                sb.Append("], ScanInterface: [");
                                sb.Append(__ScanInterface);
                                sb.Append("]}");
                                log.Error(sb.ToString());
                            }
                        }
                        else
                        {
                            var sb = new System.Text.StringBuilder("指定扫描接口的扫描协议字典不存在: {ScanType: [");
                            sb.Append(__ScanType);
                            sb.Append("], ScanInterface: [");
                            sb.Append(__ScanInterface);
                            sb.Append("]}");
                            log.Error(sb.ToString());
                        }
                    }
                    else
                    {
                        var sb = new System.Text.StringBuilder("指定扫描类型的扫描接口字典为空: ScanType: ");
                        sb.Append(__ScanType);
                        log.Error(sb.ToString());
                    }
                }
            }

            return __TDN;
        }

        public void Clear(JToken param)
        {
            if (param == null)
            {
                log.Error("无法获取清理设备节点的参数");
                return;
            }

            string __ScanType = param.Value<string>("ScanType");
            if (string.IsNullOrEmpty(__ScanType))
            {
                log.Error("无法获取清理设备节点的参数的扫描类型: ClearTDNListParam: " + param.ToString());
                return;
            }

            // Clear needs both ScanType and ScanInterface and widens them through VSIC in the same
            // way as Filter, so it can reach several interface and protocol containers.
            string __ScanInterface = param.Value<string>("ScanInterface");
            if (string.IsNullOrEmpty(__ScanInterface))
            {
                log.Error("无法获取清理设备节点的参数的显示扫描接口: ClearTDNListParam: " + param.ToString());
                return;
            }

            JToken __param = new JObject();
            __param["ScanType"] = __ScanType;
            __param["ScanInterface"] = __ScanInterface;

            JArray __list = VSIC.GetRSIList(__param);
            if (__list == null)
            {
                return;
            }
            // A null or empty VSIC list makes Clear a no-op.
            if (__list.Count < 1)
            {
                return;
            }

            lock (lockObj)
            {
                if (__ScanTypeDictionary.ContainsKey(__ScanType))
                {
                    Dictionary<string, object> __ScanInterfaceDictionary = __ScanTypeDictionary[__ScanType] as Dictionary<string, object>;
                    if (__ScanInterfaceDictionary.Count > 0)
                    {
                        foreach (JToken x in __list)
                        {
                            string __ScanProtocol = x.Value<string>("ScanProtocol");
                            string __ScanInterface2 = x.Value<string>("ScanInterface");
                            if (__ScanInterfaceDictionary.ContainsKey(__ScanInterface2))
                            {
                                Dictionary<string, ITDNC> __ScanProtocolDictionary = __ScanInterfaceDictionary[__ScanInterface2] as Dictionary<string, ITDNC>;
                                if (__ScanProtocolDictionary.Count > 0)
                                {
                                    if (__ScanProtocolDictionary.ContainsKey(__ScanProtocol))
                                    {
                                        ITDNC __TDNC = __ScanProtocolDictionary[__ScanProtocol];
                                        // Only the container's contents are cleared. The index
                                        // entries and the container objects stay, so later AddTDN
                                        // calls reuse the same containers.
                                        __TDNC.Clear();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            // Dispose takes no lock and walks all three levels, disposing each container before
            // clearing its level. Once the index is null, a second call does nothing, while
            // AddTDN, Filter, GetTDN and Clear throw because they lock a null object.
            if (__ScanTypeDictionary != null)
            {
                foreach (string __ScanType in __ScanTypeDictionary.Keys)
                {
                    Dictionary<string, object> __ScanInterfaceDictionary = __ScanTypeDictionary[__ScanType] as Dictionary<string, object>;
                    if (__ScanInterfaceDictionary.Count > 0)
                    {
                        foreach (string __ScanInterface in __ScanInterfaceDictionary.Keys)
                        {
                            Dictionary<string, ITDNC> __ScanProtocolDictionary = __ScanInterfaceDictionary[__ScanInterface] as Dictionary<string, ITDNC>;
                            if (__ScanProtocolDictionary.Count > 0)
                            {
                                foreach (string __ScanProtocol in __ScanProtocolDictionary.Keys)
                                {
                                    ITDNC __TDNC = __ScanProtocolDictionary[__ScanProtocol];
                                    __TDNC.Dispose();
                                }
                                // Each level is cleared only after its own loop has finished,
                                // because changing a dictionary during foreach over its Keys would
                                // throw.
                                __ScanProtocolDictionary.Clear();
                            }
                        }
                        __ScanInterfaceDictionary.Clear();
                    }
                }
                __ScanTypeDictionary.Clear();

                // After this, Filter and Clear can no longer reach VSIC, and the index no longer
                // holds any container.
                __ScanTypeDictionary = null;
                VSIC = null;
                DSIC = null;
                lockObj = null;
            }
        }
    }
}
