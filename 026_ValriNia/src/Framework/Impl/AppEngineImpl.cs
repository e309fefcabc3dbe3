/*
 * Adds one device record to the app's device data, node and list-view stores, calling the injected
 * services in a fixed order. AddTDD first checks that the JSON record carries ScanType,
 * ScanProtocol and ScanInterface. Under a lock, it then registers the record with the data
 * dictionary manager, which returns a key, or empty for a duplicate. A copy tagged with that key
 * as Id is turned into a node. If the filter manager accepts the record, the real interface is
 * mapped to a virtual one, the matching list view is fetched or created, the copy is added and
 * OnDeviceAdded is emitted. Each failure logs and returns, and steps already done stay in place.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using TorvoLin;

namespace ValriNia.Framework.Impl
{
    [AppConfig(Name = "AppEngine", Type = typeof(ITAppEngine))]
    public class AppEngineImpl : ITAppEngine, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Serialises AddTDD, so that the duplicate check, node creation and list-view update for
        /// one record do not interleave with another call.
        /// </summary>
        private object lockObj = new object();

        /// <summary>
        /// The framework fills these public fields from the named resources. AddTDD dereferences
        /// them without null checks, so it must not run before injection or after Dispose.
        /// </summary>
        [AppResource("TRSIC")]
        public ITRSIC RSIC;

        [AppResource("TDSIC")]
        public ITDSIC DSIC;

        [AppResource("TDDCManager")]
        public ITDDCManager DDCManager;

        [AppResource("TDNFactoryManager")]
        public ITDNFactoryManager DNFManager;

        [AppResource("TDNCManager")]
        public ITDNCManager DNCManager;

        [AppResource("TDDFManager")]
        public ITDDFManager DDFManager;

        [AppResource("TDDLVManager")]
        public ITDDLVManager DDLVManager;

        [AppResource("MessageManager")]
        public ITMessageManager MessageManager;

        public void AddTDD(JToken param)
        {
            if (param == null)
            {
                log.Error("无法获取需要添加的设备数据");
                return;
            }

            String scanType = param.Value<String>("ScanType");
            if (String.IsNullOrEmpty(scanType))
            {
                log.Error("无法获取需要添加的设备数据的扫描类型: TDD: " + param.ToString());
                return;
            }

            String scanProtocol = param.Value<String>("ScanProtocol");
            if (String.IsNullOrEmpty(scanProtocol))
            {
                log.Error("无法获取需要添加的设备数据的扫描协议: TDD: " + param.ToString());
                return;
            }

            String scanInterface = param.Value<String>("ScanInterface");
            if (String.IsNullOrEmpty(scanInterface))
            {
                log.Error("无法获取需要添加的设备数据的实际扫描接口: TDD: " + param.ToString());
                return;
            }

            lock (this.lockObj)
            {
                // 添加到设备数据字典
                String dataKey = this.DDCManager.AddTDD(param);
                // An empty key means the data manager rejected the record as a duplicate; no node
                // or view entry is made for it.
                if (String.IsNullOrEmpty(dataKey))
                {
                    log.Warn("设备数据重复: TDD: " + param.ToString());
                    return;
                }
                // The copy carries the new key as Id and the caller's param stays unchanged. The
                // filter check below is given the original param, not the copy.
                JToken tdd = param.DeepClone();
                tdd["Id"] = dataKey;

                // 生成设备节点
                ITDN node = this.DNFManager.TryGenerate(tdd);
                if (node == null)
                {
                    log.Warn("无法为设备数据生成设备节点: TDD: " + tdd.ToString());
                    return;
                }
                else
                {
                    this.DNCManager.AddTDN(node);
                }

                // Only records that pass the filter reach a list view and trigger the message.
                // Records that fail it keep their data entry and node.
                if (this.DDFManager.IsFilter(param))
                {
                    // 获取设备监控虚拟接口
                    String vsi = null;
                    // The lookup uses the record's own values. For example, a record on real
                    // interface R with protocol P resolves to whatever virtual interface TRSIC
                    // stored for R under P.
                    JToken vsiParam = new JObject();
                    vsiParam["ScanType"] = scanType;
                    vsiParam["ScanProtocol"] = scanProtocol;
                    vsiParam["ScanInterface"] = scanInterface; 
                    vsi = this.RSIC.GetVSI(vsiParam);
                    if (String.IsNullOrEmpty(vsi))
                    {
                        log.Error("无法获取需要添加设备数据的虚拟扫描接口: GetVSIParam: " + vsiParam.ToString());
                        return;
                    }

                    // 添加设备列表视图
                    JToken getTDDLVParam = new JObject();
                    // List views are keyed by scan type plus virtual interface, so devices on
                    // different real interfaces that share one virtual interface land in the same
                    // view.
                    getTDDLVParam["ScanType"] = scanType;
                    getTDDLVParam["ScanInterface"] = vsi;
                    getTDDLVParam["CreateIfNotExist"] = true;
                    ITDDLV ddlv = this.DDLVManager.GetTDDLV(getTDDLVParam);
                    // A null view ends the call without a log entry or message.
                    if (ddlv == null)
                    {
                        return;
                    }
                    ddlv.AddTDD(tdd);

                    this.MessageManager.Emit("OnDeviceAdded");
                }
            }
        }

        /// <summary>
        /// Drops the service references and the lock object, so AddTDD must not be called after
        /// this.
        /// </summary>
        public void Dispose()
        {
            RSIC = null;
            DSIC = null;
            DDCManager = null;
            DNFManager = null;
            DNCManager = null;
            DDFManager = null;
            DDLVManager = null;
            MessageManager = null;
            lockObj = null;
        }
    }
}
