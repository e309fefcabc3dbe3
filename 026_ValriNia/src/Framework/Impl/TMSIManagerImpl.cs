/*
 * Keeps ITMSI items in a dictionary keyed by TName and answers lookups that treat them as a tree:
 * an empty TParentName marks a top-level item, and any other value names the parent. AddMSI
 * rejects null, unnamed and duplicate items by logging rather than throwing. GetMSI and GetMSIList
 * read under the same lock as AddMSI. GetMSIList returns one level of children with the highest
 * TOrderNumber first, or null when none match. Dispose closes each item implementing IAppUICloser
 * and nulls the dictionary, after which the other methods return without effect.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools;
using Mimevan.Tools.Config;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI;
using Mimevan.Tools.UI.Local;

namespace ValriNia.Framework.Impl
{
    [AppConfig(Name = "TMSIManager", Type = typeof(ITMSIManager))]
    public class TMSIManagerImpl : ITMSIManager, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Taken by AddMSI, GetMSI and GetMSIList around dictionary access; Dispose sets it to null
        /// together with the dictionary.
        /// </summary>
        private Object lockObj = new Object();

        /// <summary>
        /// Maps TName to item. AddMSI refuses existing keys, so the first item registered under a
        /// name is the one kept.
        /// </summary>
        private Dictionary<String, ITMSI> __NameDictionary = new Dictionary<String, ITMSI>();

        public void AddMSI(ITMSI param)
        {
            if (param == null)
            {
                log.Error($"需要添加的菜单项不允许为空");
                return;
            }

            String tName = param.TName;
            if (String.IsNullOrEmpty(tName))
            {
                Type clazz = param.GetType();
                String className = clazz.FullName;
                log.Error($"菜单项的名称不允许为空: TMSI: {className}");
                return;
            }

            // Null only after Dispose, so adding then does nothing.
            if (__NameDictionary == null)
            {
                return;
            }

            lock (lockObj)
            {
                if (__NameDictionary.ContainsKey(tName))
                {
                    Type clazz = param.GetType();
                    String className = clazz.FullName;
                    StringBuilder errStrBuilder = new StringBuilder("指定名称的菜单项已存在: {TMSI: [");
                    errStrBuilder.Append(className);
                    errStrBuilder.Append("], Name: [");
                    errStrBuilder.Append(tName);
                    errStrBuilder.Append("]}");
                    log.Error(errStrBuilder.ToString());
                    return;
                }
                __NameDictionary.Add(tName, param);
            }
        }

        public ITMSI GetMSI(String param)
        {
            ITMSI result = null;

            if (String.IsNullOrEmpty(param))
            {
                log.Error($"菜单项名称不允许为空");
                return result;
            }

            if (__NameDictionary == null)
            {
                return result;
            }

            lock (lockObj)
            {
                // An unknown name is logged and falls through to return null.
                if (__NameDictionary.ContainsKey(param))
                {
                    result = __NameDictionary[param];
                    return result;
                }
                log.Error($"无法获取指定名称的菜单项");
            }

            return result;
        }

        /// <summary>
        /// A null or empty param selects top-level items, those with an empty TParentName. Any
        /// other value selects direct children whose TParentName equals it exactly, using ordinal,
        /// case-sensitive string comparison.
        /// </summary>
        public List<ITMSI> GetMSIList(String param = null)
        {
            List<ITMSI> resultList = null;

            if (__NameDictionary == null)
            {
                return resultList;
            }

            lock (lockObj)
            {
                // The list exists only when the dictionary is non-empty. An empty dictionary skips
                // both loops, so Add is never reached on a null list.
                if (__NameDictionary.Count > 0)
                {
                    resultList = new List<ITMSI>();
                }

                if (String.IsNullOrEmpty(param))
                {
                    foreach (String name in __NameDictionary.Keys)
                    {
                        ITMSI msi = __NameDictionary[name];
                        if (msi == null)
                        {
                            continue;
                        }
                        String parentName = msi.TParentName;
                        if (!String.IsNullOrEmpty(parentName))
                        {
                            continue;
                        }
                        resultList.Add(msi);
                    }
                }
                else
                {
                    foreach (String name in __NameDictionary.Keys)
                    {
                        ITMSI msi = __NameDictionary[name];
                        if (msi == null)
                        {
                            continue;
                        }
                        String parentName = msi.TParentName;
                        if (parentName != param)
                        {
                            continue;
                        }
                        resultList.Add(msi);
                    }
                }
            }

            if (resultList != null)
            {
                if (resultList.Count > 0)
                {
                    // Subtracting msi1 from msi2 sorts in descending order: for example, order
                    // numbers 1, 5, 3 come back as 5, 3, 1. List.Sort is not stable, so items with
                    // equal numbers have no fixed order.
                    resultList.Sort((msi1, msi2) =>
                    {
                        return msi2.TOrderNumber - msi1.TOrderNumber;
                    });
                    return resultList;
                }
                // A search with no matches gives null rather than an empty list, so callers need a
                // null check.
                return null;
            }
            return null;
        }

        public void Dispose()
        {
            if (__NameDictionary != null)
            {
                if (__NameDictionary.Count > 0)
                {
                    foreach (String name in __NameDictionary.Keys)
                    {
                        ITMSI msi = __NameDictionary[name];
                        if (msi is IAppUICloser msic)
                        {
                            // Each CloseUI failure is caught and logged, so one failing item does
                            // not stop the rest from closing.
                            try
                            {
                                msic.CloseUI();
                            }
                            catch (Exception ex)
                            {
                                Type clazz = msi.GetType();
                                String className = clazz.FullName;
                                StringBuilder errStrBuilder = new StringBuilder("关闭菜单项时发生错误: {TMSI: [");
                                errStrBuilder.Append(className);
                                errStrBuilder.Append("], Name: [");
                                errStrBuilder.Append(name);
                                errStrBuilder.Append("]}");
                                log.Error(ex, errStrBuilder.ToString());
                            }
                        }
                    }
                    __NameDictionary.Clear();
                }
                // Both fields are nulled even when the dictionary was already empty; later calls
                // become no-ops, and a second Dispose does nothing.
                __NameDictionary = null;
                lockObj = null;
            }
        }
    }
}
