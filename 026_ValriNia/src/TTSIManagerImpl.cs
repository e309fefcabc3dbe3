/*
 * Registry of named tool items kept in a dictionary keyed by TName. AddTSI, GetMSI and GetTSIList
 * take a shared lock around each dictionary access. GetTSIList returns either the root items or
 * the children of one parent, sorted by TOrderNumber. Dispose calls CloseUI on every item that
 * supports it, then clears and nulls the dictionary and the lock object, so later calls return
 * early.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.UI.Local;
using NLog;

namespace ValriNia
{
    [AppConfig(Name = "TTSIManager", Type = typeof(ITTSIManager))]
    public class TTSIManagerImpl : ITTSIManager, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        // 工具项名称和工具项之间映射的哈希表，添加工具项或通过名称获取指定名称的工具项时需加入互斥量以保证示例的线程安全
        private object lockObj = new object();
        /// <summary>
        /// Keys are item names compared with the default case-sensitive string comparer; values are
        /// the registered items.
        /// </summary>
        private Dictionary<string, ITTSI> __NameDictionary = new Dictionary<string, ITTSI>();
        
        /// <summary>
        /// Rejects null items and items with a null or empty TName, logging an error in both cases.
        /// When a name is already registered, the first item stays and the new one is only logged.
        /// </summary>
        public void AddTSI(ITTSI param)
        {
            if (param == null)
            {
                log.Error("需要添加的工具项不允许为空");
                return;
            }

            string tTSIName = param.TName;
            if (string.IsNullOrEmpty(tTSIName))
            {
                Type type = param.GetType();
                string typeName = type.FullName;
                
                log.Error("工具项的名称不允许为空: TTSI: " + typeName);
                return;
            }

            // The dictionary is null only after Dispose; in that case the call does nothing and
            // logs nothing.
            if (__NameDictionary == null) return;
            
            lock (lockObj)
            {
                if (__NameDictionary.ContainsKey(tTSIName))
                {
                    Type type = param.GetType();
                    string typeName = type.FullName;

                    StringBuilder sb = new StringBuilder("指定名称的工具项已存在: {TTSI: [");
                    sb.Append(typeName);
                    sb.Append("], Name: [");
                    sb.Append(tTSIName);
                    sb.Append("]}");
                    
                    log.Error(sb.ToString());
                }
                else
                {
                    // 将工具项添加到哈希表
                    __NameDictionary.Add(tTSIName, param);
                }
            }
        }

        /// <summary>
        /// Looks up an item by exact name. It returns null, and logs an error, for an empty name or
        /// an unknown name, and returns null without logging after Dispose.
        /// </summary>
        public ITTSI GetMSI(string param)
        {
            ITTSI tTSI = null;
            
            if (string.IsNullOrEmpty(param))
            {
                log.Error("工具项名称不允许为空");
                return tTSI;
            }

            if (__NameDictionary == null) return tTSI;

            lock (lockObj)
            {
                if (__NameDictionary.ContainsKey(param))
                {
                    // 从哈希表中获取指定名称的工具项
                    tTSI = __NameDictionary[param];
                }
                else
                {
                    log.Error("无法获取指定名称的工具项");
                }
            }

            return tTSI;
        }

        /// <summary>
        /// 获取工具项列表
        /// </summary>
        /// <param name="param">父工具项名称</param>
        /// <returns>工具项列表</returns>
        public List<ITTSI> GetTSIList(string param = null)
        {
            List<ITTSI> result = null;
            
            // 将工具项添加到结果集
            if (__NameDictionary == null) return null;
            
            lock (lockObj)
            {
                // The result list is created only when the dictionary has entries. With an empty
                // dictionary neither loop runs and the method returns null.
                if (__NameDictionary.Count > 0) result = new List<ITTSI>();
                if (string.IsNullOrEmpty(param))
                {
                    // 获取根级别的工具项
                    foreach (var key in __NameDictionary.Keys)
                    {
                        var tsi = __NameDictionary[key];
                        if (tsi != null)
                        {
                            var tParentName = tsi.TParentName;
                            // A root item is one whose TParentName is null or empty.
                            if (string.IsNullOrEmpty(tParentName))
                            {
                                result.Add(tsi);
                            }
                        }
                    }
                }
                else
                {
                    // 按照父工具项名称进行筛选
                    foreach (var key in __NameDictionary.Keys)
                    {
                        var tsi = __NameDictionary[key];
                        if (tsi != null)
                        {
                            var tParentName = tsi.TParentName;
                            // Children match only on an exact, case-sensitive parent name.
                            if (tParentName == param)
                            {
                                result.Add(tsi);
                            }
                        }
                    }
                }
            }

            if (result != null)
            {
                if (result.Count > 0)
                {
                    // The subtraction gives ascending order: for items with TOrderNumber 3 and 1
                    // the result is 2, so the item numbered 1 comes first. List.Sort is not
                    // stable, so the order of items with equal numbers is not fixed.
                    result.Sort((tsi1, tsi2) =>
                    {
                        return tsi1.TOrderNumber - tsi2.TOrderNumber;
                    });
                    
                    return result;
                }
            }


            // An empty match also returns null rather than an empty list, so callers must check
            // for null.
            return null;
        }

        /// <summary>
        /// Runs without taking the lock. An exception from one item's CloseUI is logged with its
        /// type and key, and the loop continues with the next item.
        /// </summary>
        public void Dispose()
        {
            if (__NameDictionary != null)
            {
                if (__NameDictionary.Count > 0)
                {
                    // 遍历字典并关闭每个工具项的用户界面
                    foreach (var key in __NameDictionary.Keys)
                    {
                        var tsi = __NameDictionary[key];
                        var closer = tsi as IAppUICloser;
                        if (closer != null)
                        {
                            try
                            {
                                // 释放工具项的资源
                                closer.CloseUI();
                            }
                            catch (Exception e)
                            {
                                Type type = tsi.GetType();
                                string typeName = type.FullName;
                                    
                                StringBuilder sb = new StringBuilder("关闭工具项时发生错误: {TTSI: [");
                                sb.Append(typeName);
                                sb.Append("], Name: [");
                                sb.Append(key);
                                sb.Append("]}");
                                    
                                log.Error(e, sb.ToString());
                            }
                        }
                    }

                    // 清空工具项的哈希表
                    __NameDictionary.Clear();
                }
                
                // After this, the null checks in AddTSI, GetMSI and GetTSIList make each call
                // return early, and a second Dispose call does nothing.
                __NameDictionary = null;
                lockObj = null;
            }
        }
    }
}
