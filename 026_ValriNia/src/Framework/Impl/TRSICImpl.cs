/*
 * Maps, per scan type, each real scan interface and protocol to the virtual scan interface that
 * covers it. UpdateRSIList rebuilds one scan type's mappings from scratch. It reads each array
 * item's Value as the virtual interface, and its ScanInterfaceList as the real interfaces with
 * their protocols. GetVSI, which AppEngineImpl calls when a device is added, walks the three
 * levels. It returns null and logs an error at the first missing level. One lock guards the table,
 * and Dispose empties it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using NLog;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Mimevan.Tools.Config.Local;

using TorvoLin;

namespace ValriNia.Framework.Impl
{
    [AppConfig(Name = "TRSIC", Type = typeof(ITRSIC))]
    public class TRSICImpl : ITRSIC, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Nested values are stored as object, so every read casts them back with as to the shapes
        /// shown above UpdateRSIList.
        /// </summary>
        private Dictionary<String, object> __ScanTypeDictionary = new Dictionary<string, object>();

        private Object lockObj = new Object();

        // {scanType: {monitoredRealScanInterface: {scanProtocol: vituralScanInterface}}}
        public void UpdateRSIList(
            String scanType,
            JArray vsiJArray)
        {
            // Existing mappings for the scan type are cleared before the array is read, so real
            // interfaces absent from the new array stop resolving; other scan types are untouched.
            // scanType and vsiJArray are used without null checks, so callers must pass both.
            lock (this.lockObj)
            {
                // 从数据清理当前扫描所属类型的实际监控扫描接口
                Dictionary<String, object> vsiDictionary = null;
                if (this.__ScanTypeDictionary.ContainsKey(scanType))
                {
                    vsiDictionary = this.__ScanTypeDictionary[scanType] as Dictionary<String, object>;
                    this.ClearRSIDictionary(vsiDictionary);
                }
                else
                {
                    vsiDictionary = new Dictionary<String, object>();
                    this.__ScanTypeDictionary.Add(scanType, vsiDictionary);
                }

                // For example, the item {Value: "V1", ScanInterfaceList: [{ScanProtocol: "P",
                // Value: "R1"}]} yields R1 → P → V1. Items whose list is missing or empty are
                // skipped.
                foreach (JToken tvsi in vsiJArray)
                {
                    String virtualScanInterface = tvsi.Value<String>("Value");
                    JArray RealScanInterfaceJArray = tvsi["ScanInterfaceList"] as JArray;
                    if (RealScanInterfaceJArray == null)
                    {
                        continue;
                    }
                    if (RealScanInterfaceJArray.Count < 1)
                    {
                        continue;
                    }

                    foreach (JToken mRealScanInterface in RealScanInterfaceJArray)
                    {
                        String scanProtocol = mRealScanInterface.Value<String>("ScanProtocol");
                        String realScanInterface = mRealScanInterface.Value<String>("Value");

                        Dictionary<String, String> scanProtocolDictionary = null;
                        // Several virtual interfaces may list the same real interface, and they
                        // share one protocol table here.
                        if (vsiDictionary.ContainsKey(realScanInterface))
                        {
                            scanProtocolDictionary = vsiDictionary[realScanInterface] as Dictionary<String, String>;
                        }
                        else
                        {
                            scanProtocolDictionary = new Dictionary<String, String>();
                            vsiDictionary.Add(realScanInterface, scanProtocolDictionary);
                        }

                        // The first mapping wins. If V1 and then V2 both list R1 with P, the table
                        // keeps R1 → P → V1 and logs V2 as an error.
                        if (scanProtocolDictionary.ContainsKey(scanProtocol))
                        {
                            StringBuilder outputBuilder = new StringBuilder("指定扫描协议的虚拟扫描接口已存在: {ScanType: [");
                            outputBuilder.Append(scanType);
                            outputBuilder.Append("], RealScanInterface: [");
                            outputBuilder.Append(realScanInterface);
                            outputBuilder.Append("], ScanProtocol: [");
                            outputBuilder.Append(scanProtocol);
                            outputBuilder.Append("], VirtualScanInterface: [");
                            outputBuilder.Append(virtualScanInterface);
                            outputBuilder.Append("]}");
                            log.Error(outputBuilder.ToString());
                        }
                        else
                        {
                            scanProtocolDictionary.Add(scanProtocol, virtualScanInterface);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Needs ScanType, the real ScanInterface and ScanProtocol. A missing or empty value is
        /// logged and null is returned before the lock is taken.
        /// </summary>
        public String GetVSI(JToken param)
        {
            String virtualScanInterface = null;

            String scanType = param.Value<String>("ScanType");
            if (String.IsNullOrEmpty(scanType))
            {
                log.Error("无法获取扫描类型参数: GetVSIParam: " + param.ToString());
                return virtualScanInterface;
            }

            String realScanInterface = param.Value<String>("ScanInterface");
            if (String.IsNullOrEmpty(realScanInterface))
            {
                log.Error("无法获取实际扫描接口参数: GetVSIParam:" + param.ToString());
                return virtualScanInterface;
            }

            String scanProtocol = param.Value<String>("ScanProtocol");
            if (String.IsNullOrEmpty(scanProtocol))
            {
                log.Error("无法获取扫描协议参数: GetVSIParam:" + param.ToString());
                return virtualScanInterface;
            }

            lock (this.lockObj)
            {
                // 一、获取指物扫描类型的所有实际监控扫描接口?
                Dictionary<String, object> RSIDictionary = null;
                if (this.__ScanTypeDictionary.ContainsKey(scanType))
                {
                    RSIDictionary = this.__ScanTypeDictionary[scanType] as Dictionary<String, object>;
                }
                else
                {
                    StringBuilder outputBuilder = new StringBuilder("无法获取指定扫描类型的实际扫描接口列表: ScanType: ");
                    outputBuilder.Append(scanType);
                    log.Error(outputBuilder.ToString());
                    return virtualScanInterface;
                }

                // 二、从实际监控扫描接口列表获取指定扫描协议的虚拟扫描接口
                Dictionary<String, String> scanProtocolDictionary = null;
                // A scan type with a table but no entry for this real interface, for example after
                // an update that left it out, is logged and gives null.
                if (RSIDictionary.ContainsKey(realScanInterface))
                {
                    scanProtocolDictionary = RSIDictionary[realScanInterface] as Dictionary<String, String>;
                }
                else
                {
                    StringBuilder outputBuilder = new StringBuilder("无法获取指定实际扫描接口的扫描协议列表: {ScanType: [");
                    outputBuilder.Append(scanType);
                    outputBuilder.Append("], RealScanInterface: [");
                    outputBuilder.Append(realScanInterface);
                    outputBuilder.Append("]}");
                    log.Error(outputBuilder.ToString());
                    return virtualScanInterface;
                }

                if (scanProtocolDictionary.ContainsKey(scanProtocol))
                {
                    virtualScanInterface = scanProtocolDictionary[scanProtocol];
                }
                else
                {
                    StringBuilder outputBuilder = new StringBuilder("无法获取指定扫描协议的虚拟扫描接口: {ScanType: [");
                    outputBuilder.Append(scanType);
                    outputBuilder.Append("], RealScanInterface: [");
                    outputBuilder.Append(realScanInterface);
                    outputBuilder.Append("], ScanProtocol: [");
                    outputBuilder.Append(scanProtocol);
                    outputBuilder.Append("]}");
                    log.Error(outputBuilder.ToString());
                }
            }

            return virtualScanInterface;
        }

        /// <summary>
        /// Clears the three levels from the inside out, then nulls the table and the lock. It takes
        /// no lock itself, and the instance is not usable afterwards.
        /// </summary>
        public void Dispose()
        {
            if (this.__ScanTypeDictionary != null)
            {
                if (this.__ScanTypeDictionary.Count > 0)
                {
                    foreach (String key in this.__ScanTypeDictionary.Keys)
                    {
                        Dictionary<String, object> mVSIDictionary = this.__ScanTypeDictionary[key] as Dictionary<String, object>;
                        if (mVSIDictionary.Count > 0)
                        {
                            foreach (String vsiKey in mVSIDictionary.Keys)
                            {
                                Dictionary<String, String> mRSIDictionary = mVSIDictionary[vsiKey] as Dictionary<String, String>;
                                if (mRSIDictionary.Count > 0)
                                {
                                    mRSIDictionary.Clear();
                                }
                            }
                            mVSIDictionary.Clear();
                        }
                    }
                    this.__ScanTypeDictionary.Clear();
                }
                this.__ScanTypeDictionary = null;
                this.lockObj = null;
            }
        }

        /// <summary>
        /// Empties every protocol table under one scan type and then the real-interface map. The
        /// per-type dictionary object itself stays registered, and UpdateRSIList refills it.
        /// </summary>
        private void ClearRSIDictionary(Dictionary<String, object> param)
        {
            if (param.Count > 0)
            {
                foreach (String vsiKey in param.Keys)
                {
                    Dictionary<String, String> mRSIDictionary = param[vsiKey] as Dictionary<String, String>;
                    if (mRSIDictionary.Count > 0)
                    {
                        mRSIDictionary.Clear();
                    }
                }
                param.Clear();
            }
        }
    }
}
