/*
 * Caches list views in two levels, first by ScanType and then by the display name that the "TDSIC"
 * bean returns for the requested ScanInterface. GetTDDLV resolves that name and returns the cached
 * view when there is one. Only when "CreateIfNotExist" is true does it ask the
 * "TDDLVFactoryManager" bean for a new view, call RenderUI on it and cache it. Clear closes and
 * disposes every view of one ScanType, and Dispose does the same for all scan types before
 * releasing the dictionary, the lock object and the session. Both beans are fetched from
 * AppSession on each call, and all cache reads and writes share one lock.
 */
using System;
using System.Collections.Generic;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;

namespace ValriNia.Framework.Impl
{
    [AppConfig(Name = "TDDLVManager", Type = typeof(ITDDLVManager))]
    public class TDDLVManagerImpl : ITDDLVManager, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        // 变量和属性

        private object lockObj = new object();
        /// <summary>
        /// Values are typed object but are filled only with Dictionary&lt;string, ITDDLV&gt;
        /// (display name to view), and each read casts them back with "as".
        /// </summary>
        private Dictionary<string, object> __ScanTypeDictionary = new Dictionary<string, object>();

        // 对象依赖

        [AppResource] public IAppSession AppSession;

        // 方法

        public ITDDLV GetTDDLV(JToken param)
        {
            ITDDLV __TDDLV = null;

            if (param == null)
            {
                log.Error("无法获取获取设备数据列表视图的参数");
                return __TDDLV;
            }

            // Both "ScanType" and "ScanInterface" are required, and either one missing or empty
            // returns null before the lock is taken.
            string __ScanType = param.Value<string>("ScanType");
            if (string.IsNullOrEmpty(__ScanType))
            {
                log.Error("无法获取取获取设备数据列表视图的参数的扫描类型: GetTDDLVParam: " + param.ToString());
                return __TDDLV;
            }

            string __ScanInterface = param.Value<string>("ScanInterface");
            if (string.IsNullOrEmpty(__ScanInterface))
            {
                log.Error("无法获取取获取设备数据列表视图的参数的显示扫描接口: GetTDDLVParam: " + param.ToString());
                return __TDDLV;
            }

            bool createIfNotExist = false;
            // CreateIfNotExist stays false when the key is absent or holds an object or array
            // rather than a plain value, so by default this method only looks up views.
            JValue __createIfNotExistValue = param["CreateIfNotExist"] as JValue;
            if (__createIfNotExistValue != null)
            {
                createIfNotExist = __createIfNotExistValue.Value<bool>();
            }

            lock (lockObj)
            {
                // The TDSIC bean receives a new object holding only ScanType and ScanInterface, so
                // other fields of the caller's parameter do not reach it.
                JToken __getTDSIParam = new JObject();
                __getTDSIParam["ScanType"] = __ScanType;
                __getTDSIParam["ScanInterface"] = __ScanInterface;

                ITDSIC __TDSIC = AppSession.GetAppBean("TDSIC").GetValue<ITDSIC>();
                string __DSI = __TDSIC.GetDSI(__getTDSIParam);
                // With no display name there is no cache key, so null is returned without looking
                // up or creating anything.
                if (string.IsNullOrEmpty(__DSI))
                {
                    log.Error("无法获取扫描接口的显示名称: getTDSIParam: " + __getTDSIParam.ToString());
                    return __TDDLV;
                }

                Dictionary<string, ITDDLV> __interfaceDictionary = null;
                // The cache is keyed by display name, not by the raw ScanInterface, so two
                // ScanInterface values that TDSIC maps to the same name share one view.
                if (__ScanTypeDictionary.ContainsKey(__ScanType))
                {
                    __interfaceDictionary = __ScanTypeDictionary[__ScanType] as Dictionary<string, ITDDLV>;
                }
                if (__interfaceDictionary != null)
                {
                    // An empty or missing inner dictionary just leaves __TDDLV null, which leads
                    // either to creation below or to a null result.
                    if (__interfaceDictionary.Count > 0)
                    {
                        if (__interfaceDictionary.ContainsKey(__DSI))
                        {
                            __TDDLV = __interfaceDictionary[__DSI];
                        }
                    }
                }

                if (__TDDLV == null)
                {
                    if (createIfNotExist)
                    {
                        // The factory gets the display name as "ScanInterface", not the value the
                        // caller passed, and the factory manager picks the factory by "ScanType".
                        JToken __generateParam = new JObject();
                        __generateParam["ScanType"] = __ScanType;
                        __generateParam["ScanInterface"] = __DSI;

                        ITDDLVFactoryManager __TDDLVFactoryManager = AppSession.GetAppBean("TDDLVFactoryManager").GetValue<ITDDLVFactoryManager>();
                        __TDDLV = __TDDLVFactoryManager.Generate(__generateParam);

                        // Nothing is cached on a failed generation, so each later call with
                        // CreateIfNotExist tries again.
                        if (__TDDLV == null)
                        {
                            log.Error("无法生成设备数据列表视图: GenerateTDDLVParam: " + param.ToString());
                            return __TDDLV;
                        }

                        // If RenderUI throws, the view is still returned to the caller but is not
                        // cached. A later call therefore generates and renders a new one, and
                        // Clear and Dispose will not close the view that failed.
                        try
                        {
                            __TDDLV.RenderUI();
                        }
                        catch (Exception ex)
                        {
                            Type __TDDLVClz = __TDDLV.GetType();
                            string __TDDLVName = __TDDLVClz.FullName;

                            var sb0 = new System.Text.StringBuilder("渲染设备数据列表视图时发生错误: TDDLV: ");
                            sb0.Append(__TDDLVName);
                            log.Error(ex, sb0.ToString());
                            return __TDDLV;
                        }

                        Dictionary<string, ITDDLV> __interfaceDictionary2 = null;
                        // Entries are added to the outer dictionary only here, so a ScanType
                        // appears there only after a view for it has been generated and rendered.
                        if (__ScanTypeDictionary.ContainsKey(__ScanType))
                        {
                            __interfaceDictionary2 = __ScanTypeDictionary[__ScanType] as Dictionary<string, ITDDLV>;
                        }
                        else
                        {
                            __interfaceDictionary2 = new Dictionary<string, ITDDLV>();
                            __ScanTypeDictionary.Add(__ScanType, __interfaceDictionary2);
                        }

                        // If the display name is already present, the stored view is kept, the
                        // error is logged, and the new view is returned without being cached.
                        if (__interfaceDictionary2.ContainsKey(__DSI))
                        {
                            Type __TDDLVClz = __TDDLV.GetType();
                            string __TDDLVName = __TDDLVClz.FullName;

                            var sb0 = new System.Text.StringBuilder("指定扫描接口的设备数据列表视图已存在: {TDDLV: [");
                            sb0.Append(__TDDLVName);
                            sb0.Append("], ScanType: [");
                            sb0.Append(__ScanType);
                            sb0.Append("], ScanInterface: [");
                            sb0.Append(__DSI);
                            sb0.Append("]}");
                            log.Error(sb0.ToString());
                        }
                        else
                        {
                            __interfaceDictionary2.Add(__DSI, __TDDLV);
                        }
                    }
                }
            }

            return __TDDLV;
        }
        
        public void Clear(JToken param)
        {
            if (param == null)
            {
                log.Error("无法获取清理设备数据列表视图列表的参数");
                return;
            }
            
            // Only "ScanType" is read, so Clear removes the views for every display name under
            // that scan type.
            string __ScanType = param.Value<string>("ScanType");
            if (string.IsNullOrEmpty(__ScanType))
            {
                log.Error("无法获取清理设备数据列表视图列表的参数的扫描类型: ClearTDDLVParam: " + param.ToString());
                return;
            }
            
            lock (lockObj)
            {
                Dictionary<string, ITDDLV> __interfaceDictionary = null;
                if (__ScanTypeDictionary.ContainsKey(__ScanType))
                {
                    __interfaceDictionary = __ScanTypeDictionary[__ScanType] as Dictionary<string, ITDDLV>;
                }
                // An unknown ScanType, or an empty entry for one, is a silent no-op with nothing
                // logged.
                if (__interfaceDictionary == null)
                {
                    return;
                }

                if (__interfaceDictionary.Count < 1)
                {
                    return;
                }

                foreach (string __DSI in __interfaceDictionary.Keys)
                {
                    ITDDLV __TDDLV = __interfaceDictionary[__DSI];

                    // CloseUI runs before Dispose. An exception from either one is logged with the
                    // view's type name and the loop moves on to the next view, so one failing view
                    // does not stop the rest from being closed.
                    try
                    {
                        __TDDLV.CloseUI();

                        IDisposable __disposable = __TDDLV as IDisposable;
                        if (__disposable != null)
                        {
                            __disposable.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        Type __TDDLVClz = __TDDLV.GetType();
                        string __TDDLVName = __TDDLVClz.FullName;

                        var sb0 = new System.Text.StringBuilder("销毁设备数据视图时发生错误: ");
                        sb0.Append(__TDDLVName);
                        log.Error(ex, sb0.ToString());
                    }
                }
                // The inner dictionary is emptied but left under its ScanType key, so a later
                // GetTDDLV with CreateIfNotExist refills the same dictionary.
                __interfaceDictionary.Clear();
            }
        }
        
        public void Dispose()
        {
            // Dispose takes no lock. After it finishes, the dictionary is null and a second call
            // does nothing, while GetTDDLV and Clear throw because they lock a null object.
            if (__ScanTypeDictionary != null)
            {
                if (__ScanTypeDictionary.Count > 0)
                {
                    foreach (string __ScanType in __ScanTypeDictionary.Keys)
                    {
                        // An entry that is not a Dictionary<string, ITDDLV> becomes null through
                        // "as" and is skipped rather than throwing.
                        Dictionary<string, ITDDLV> __interfaceDictionary = __ScanTypeDictionary[__ScanType] as Dictionary<string, ITDDLV>;
                        if (__interfaceDictionary != null)
                        {
                            if (__interfaceDictionary.Count > 0)
                            {
                                foreach (string __DSI in __interfaceDictionary.Keys)
                                {
                                    ITDDLV __TDDLV = __interfaceDictionary[__DSI];

                                    try
                                    {
                                        __TDDLV.CloseUI();

                                        IDisposable __disposable = __TDDLV as IDisposable;
                                        if (__disposable != null)
                                        {
                                            __disposable.Dispose();
                                        }
                                    }
                                    catch(Exception ex)
                                    {
                                        Type __TDDLVClz = __TDDLV.GetType();
                                        string __TDDLVName = __TDDLVClz.FullName;

                                        var sb0 = new System.Text.StringBuilder("销毁设备数据视图时发生错误: ");
                                        sb0.Append(__TDDLVName);
                                        log.Error(ex, sb0.ToString());
                                    }
                                }
                                __interfaceDictionary.Clear();
                            }
                        }
                    }
                    // The outer dictionary is cleared only after the loop over its Keys, because
                    // changing it during enumeration would throw.
                    __ScanTypeDictionary.Clear();
                }

                __ScanTypeDictionary = null;
                lockObj = null;
                AppSession = null;
            }
        }
    }
}
