/*
 * Keeps, per scan type, a table of named display scan interfaces, each with a generated id and a
 * current value, and answers lookups between those values and ids. UpdateDSIList blanks every
 * existing value for the scan type, then sets values from the array by Name; new names get entries
 * with fresh GUID ids. Updates never remove entries, so a name keeps its id across updates.
 * GetDSIList lists entries that currently have a value, GetDSI maps a value to its id, and GetVSI
 * maps an id back to its value. After Dispose nulls the table, every method returns early.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NLog;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Mimevan.Tools.Config.Local;

using TorvoLin;

namespace ValriNia.Framework.Impl
{
    [AppConfig(Name = "TDSIC", Type = typeof(ITDSIC))]
    public class TDSICImpl : ITDSIC, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private Object lockObj = new Object();

        /// <summary>
        /// Maps each scan type to a Dictionary&lt;String, ITDSI&gt; keyed by interface name. The
        /// values are typed object, so every reader casts them back with as.
        /// </summary>
        private Dictionary<String, object> __ScanTypeDictionary = new Dictionary<string, object>();

        public void UpdateDSIList(String scanType, JArray vsiJArray)
        {
            lock (this.lockObj)
            {
                // Null only after Dispose.
                if (this.__ScanTypeDictionary == null)
                {
                    return;
                }

                if (String.IsNullOrEmpty(scanType))
                {
                    return;
                }

                // 设置当前扫描类型的显示扫描接口名称字典中的设备显示数据为null
                Dictionary<String, ITDSI> mTDSIDictionary = null;
                // Existing entries are kept but blanked first. A name missing from the new array
                // keeps its id, but drops out of GetDSIList and GetDSI until a later update sets
                // it again.
                if (this.__ScanTypeDictionary.ContainsKey(scanType))
                {
                    mTDSIDictionary = this.__ScanTypeDictionary[scanType] as Dictionary<String, ITDSI>;
                    if (mTDSIDictionary.Count > 0)
                    {
                        ITDSI mTDSI = null;
                        foreach (String name in mTDSIDictionary.Keys)
                        {
                            mTDSI = mTDSIDictionary[name];
                            mTDSI.Value = null;
                        }
                    }
                }
                else
                {
                    // A new scan type is registered with an empty table even when the array below
                    // is null or empty. GetDSIList then returns null for it without logging.
                    mTDSIDictionary = new Dictionary<String, ITDSI>();
                    this.__ScanTypeDictionary.Add(scanType, mTDSIDictionary);
                }

                // 判断参数是否为空，为空不做任何操作
                if (vsiJArray == null)
                {
                    return;
                }
                if (vsiJArray.Count < 1)
                {
                    return;
                }

                // 遍历参数Value属性修改设备显示数据
                foreach (JToken jt_vsi in vsiJArray)
                {
                    String name = jt_vsi.Value<String>("Name");
                    String value = jt_vsi.Value<String>("Value");

                    // Entries without a name are skipped. A null or empty Value is stored as
                    // given, which hides the entry from GetDSIList and GetDSI.
                    if (String.IsNullOrEmpty(name))
                    {
                        log.Error("扫描接口的名称不允许为空: VSI: " + jt_vsi.ToString());
                        continue;
                    }

                    ITDSI mTDSI = null;
                    if (mTDSIDictionary.Count > 0)
                    {
                        if (mTDSIDictionary.ContainsKey(name))
                        {
                            mTDSI = mTDSIDictionary[name];
                        }
                    }

                    // A new name gets a fresh GUID id, while an existing name keeps its id. If the
                    // array repeats a name, the first occurrence creates the entry and the later
                    // Value overwrites it.
                    if (mTDSI == null)
                    {
                        mTDSI = new TDSIImpl();
                        mTDSI.Id = Guid.NewGuid().ToString();
                        mTDSI.Name = name;
                        mTDSI.Value = value;
                        mTDSIDictionary.Add(name, mTDSI);
                    }
                    else
                    {
                        mTDSI.Value = value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns pairs whose Value is the entry's id, not its stored value. For example, an entry
        /// with Name "A", Value "v1" and Id g yields {Name: "A", Value: g}; passing g to GetVSI
        /// gives "v1" back.
        /// </summary>
        public JArray GetDSIList(JToken param)
        {
            JArray mDSIJArray = null;

            if (param == null)
            {
                log.Error("无法获取获取显示扫描接口列表的参数");
                return mDSIJArray;
            }

            String scanType = param.Value<String>("ScanType");
            if (String.IsNullOrEmpty(scanType))
            {
                log.Error("获取显示扫描接口列表的扫描类型不允许为空");
                return mDSIJArray;
            }

            // Checked outside the lock; the table is null only after Dispose.
            if (this.__ScanTypeDictionary == null)
            {
                return mDSIJArray;
            }

            lock (this.lockObj)
            {
                if (this.__ScanTypeDictionary.ContainsKey(scanType))
                {
                    Dictionary<String, ITDSI> mTDSIDictionary = this.__ScanTypeDictionary[scanType] as Dictionary<String, ITDSI>;
                    if (mTDSIDictionary == null)
                    {
                        return mDSIJArray;
                    }

                    if (mTDSIDictionary.Count < 1)
                    {
                        return mDSIJArray;
                    }

                    mDSIJArray = new JArray();
                    foreach (String key in mTDSIDictionary.Keys)
                    {
                        ITDSI mTDSI = mTDSIDictionary[key];
                        if (mTDSI == null)
                        {
                            continue;
                        }

                        String mValue = mTDSI.Value;
                        // Blanked entries are left out of the list.
                        if (String.IsNullOrEmpty(mValue))
                        {
                            continue;
                        }

                        String mName = mTDSI.Name;
                        String mId = mTDSI.Id;

                        JToken mJToken = new JObject();
                        mJToken["Name"] = mName;
                        mJToken["Value"] = mId;
                        mDSIJArray.Add(mJToken);
                    }
                }
                else
                {
                    log.Error("指定扫描类型的显示扫描接口名称字典不存在: ScanType: " + scanType);
                }
            }

            // An empty result is returned as null, so callers get null both for an unknown scan
            // type and for a type with no valued entries.
            if (mDSIJArray != null && mDSIJArray.Count > 0)
            {
                return mDSIJArray;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reverse lookup: finds the entry of the scan type whose value equals ScanInterface and
        /// returns its id, or null if none matches. If two entries share a value, the first in
        /// enumeration order wins.
        /// </summary>
        public String GetDSI(JToken param)
        {
            String dsi = null;

            lock (this.lockObj)
            {
                if (this.__ScanTypeDictionary == null)
                {
                    return dsi;
                }

                if (param == null)
                {
                    return dsi;
                }

                String scanType = param.Value<String>("ScanType");
                if (String.IsNullOrEmpty(scanType))
                {
                    return dsi;
                }

                String mScanInterface = param.Value<String>("ScanInterface");
                if (String.IsNullOrEmpty(mScanInterface))
                {
                    return dsi;
                }

                Dictionary<String, ITDSI> mTDSIDictionary = null;
                if (this.__ScanTypeDictionary.ContainsKey(scanType))
                {
                    mTDSIDictionary = this.__ScanTypeDictionary[scanType] as Dictionary<String, ITDSI>;
                    if (mTDSIDictionary == null)
                    {
                        return dsi;
                    }

                    if (mTDSIDictionary.Count < 1)
                    {
                        return dsi;
                    }

                    foreach (String name in mTDSIDictionary.Keys)
                    {
                        ITDSI mTDSI = mTDSIDictionary[name];
                        if (mTDSI == null)
                        {
                            continue;
                        }

                        String value = mTDSI.Value;
                        if (String.IsNullOrEmpty(value))
                        {
                            continue;
                        }

                        if (value == mScanInterface)
                        {
                            dsi = mTDSI.Id;
                            break;
                        }
                    }
                }
            }

            return dsi;
        }

        /// <summary>
        /// Disposes every entry, clears each per-type table, then nulls the outer table. It runs
        /// without taking the lock.
        /// </summary>
        public void Dispose()
        {
            if (this.__ScanTypeDictionary != null)
            {
                if (this.__ScanTypeDictionary.Count > 0)
                {
                    foreach (String key in this.__ScanTypeDictionary.Keys)
                    {
                        Dictionary<String, ITDSI> mTDSIDictionary = this.__ScanTypeDictionary[key] as Dictionary<String, ITDSI>;
                        if (mTDSIDictionary != null)
                        {
                            if (mTDSIDictionary.Count > 0)
                            {
                                foreach (String name in mTDSIDictionary.Keys)
                                {
                                    ITDSI mTDSI = mTDSIDictionary[name];
                                    if (mTDSI != null)
                                    {
                                        mTDSI.Dispose();
                                    }
                                }

                                mTDSIDictionary.Clear();
                            }
                        }
                    }
                }
                this.__ScanTypeDictionary = null;
            }
        }

        /// <summary>
        /// Inverse of GetDSI: finds the entry whose id equals ScanInterface and returns its current
        /// value. That value is null if the last update blanked the entry.
        /// </summary>
        public String GetVSI(JToken param)
        {
            String vsi = null;

            lock (this.lockObj)
            {
                if (this.__ScanTypeDictionary == null)
                {
                    return vsi;
                }

                if (param == null)
                {
                    return vsi;
                }

                String scanType = param.Value<String>("ScanType");
                if (String.IsNullOrEmpty(scanType))
                {
                    return vsi;
                }

                String mScanInterface = param.Value<String>("ScanInterface");
                if (String.IsNullOrEmpty(mScanInterface))
                {
                    return vsi;
                }

                // 从指定扫描类型的扫描接口字典获取指定显示扫描接口的虚拟扫描接口
                Dictionary<String, ITDSI> mTDSIDictionary = null;
                if (this.__ScanTypeDictionary.ContainsKey(scanType))
                {
                    mTDSIDictionary = this.__ScanTypeDictionary[scanType] as Dictionary<String, ITDSI>;
                    if (mTDSIDictionary == null)
                    {
                        return vsi;
                    }

                    if (mTDSIDictionary.Count < 1)
                    {
                        return vsi;
                    }

                    foreach (String name in mTDSIDictionary.Keys)
                    {
                        ITDSI mTDSI = mTDSIDictionary[name];
                        if (mTDSI == null)
                        {
                            continue;
                        }

                        String mId = mTDSI.Id;
                        if (String.IsNullOrEmpty(mId))
                        {
                            continue;
                        }

                        if (mId == mScanInterface)
                        {
                            vsi = mTDSI.Value;
                            break;
                        }
                    }
                }
            }

            return vsi;
        }
    }
}
