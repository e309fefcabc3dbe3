/*
 * Adds one device record, passed as JSON, to the instance's component managers, each fetched by
 * name from the app session. The record must carry ScanType, ScanProtocol and ScanInterface. It
 * then goes through these steps in order: virtual interface lookup, registration for an id, node
 * generation, and an optional device-level store. Any failed step logs and returns, and earlier
 * steps are not undone.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Timers;
using System.Data;

namespace ValriNia.Instance
{
    [AppUI(Name = "AppEngine", Type = typeof(ITAppEngine))]
    public class InstanceAppEngineImpl : ITAppEngine, IDisposable
    {
        /// <summary>
        /// Every step of AddTDD reads its beans from this session, so it must be set before AddTDD
        /// runs and is null after Dispose.
        /// </summary>
        [AppResource] public IAppSession AppSession;

        public void AddTDD(JToken param)
        {
            if (param is null)
            {
                log.Error("无法获取需要添加的设备数据");
                return;
            }

            string scanType = param.Value<string>("ScanType");
            if (string.IsNullOrEmpty(scanType))
            {
                log.Error("无法获取需要添加的设备数据的扫描类型: TDD: " + param.ToString());
                return;
            }

            string scanProtocol = param.Value<string>("ScanProtocol");
            if (string.IsNullOrEmpty(scanProtocol))
            {
                log.Error("无法获取需要添加的设备数据的扫描协议: TDD: " + param.ToString());
                return;
            }

            string scanInterface = param.Value<string>("ScanInterface");
            if (string.IsNullOrEmpty(scanInterface))
            {
                log.Error("无法获取需要添加的设备数据的实际扫描接口: TDD: " + param.ToString());
                return;
            }

            // The mapped virtual interface is kept for the device-level lookup further down, in
            // place of the raw ScanInterface.
            string vScanInterface = null;
            { // 获取VTSI
                JToken getVTSIParam = new JObject();
                getVTSIParam["ScanType"] = scanType;
                getVTSIParam["ScanProtocol"] = scanProtocol;
                getVTSIParam["ScanInterface"] = scanInterface;
                IRTSIC rtsic = AppSession.GetAppBean("RTSIC").GetValue<IRTSIC>();
                vScanInterface = rtsic.GetVTSI(getVTSIParam);
                if (string.IsNullOrEmpty(vScanInterface))
                {
                    log.Error("无法获取需要添加设备数据的虚拟扫描接口: GetVTSIParam: " + getVTSIParam.ToString());
                    return;
                }
            }
            string tddId = null;
            { // 添加TDD
                ITDDCManager tddmanager = AppSession.GetAppBean("TDDCManager").GetValue<ITDDCManager>();
                // An empty id is logged as a duplicate, and the method returns before a node is
                // created for that record.
                tddId = tddmanager.AddTDD(param);
                if (string.IsNullOrEmpty(tddId))
                {
                    log.Warn("设备数据重复: TDD: " + param.ToString());
                    return;
                }
            }

            // The id goes on a deep copy, so the caller's token is left unchanged and the filter
            // check below still sees it without "Id".
            JToken tdd = param.DeepClone();
            tdd["Id"] = tddId;
            { // 生成设备节点并放入设备节点管理器
                ITDNFactoryManager tdnfactory = AppSession.GetAppBean("TDNFactoryManager").GetValue<ITDNFactoryManager>();
                ITDN tdn = tdnfactory.TryGenerate(tdd);
                if (tdn is null)
                {
                    log.Warn("无法为设备数据生成设备节点: TDD: " + tdd.ToString());
                    return;
                }
                ITDNCManager tdnmanager = AppSession.GetAppBean("TDNCManager").GetValue<ITDNCManager>();
                tdnmanager.AddTDN(tdn);
            }
            { // 过滤并存储设备级别的设备数据
                ITDDFManager tddfmanager = AppSession.GetAppBean("TDDFManager").GetValue<ITDDFManager>();
                // Only records for which IsFilter returns true are stored at device level; the
                // others stop after node registration.
                if (tddfmanager.IsFilter(param))
                {
                    JToken getTDDLVParam = new JObject();
                    getTDDLVParam["ScanType"] = scanType;
                    getTDDLVParam["ScanInterface"] = vScanInterface;
                    getTDDLVParam["CreateIfNotExist"] = true;
                    ITDDLVManager tddlvManager = AppSession.GetAppBean("TDDLVManager").GetValue<ITDDLVManager>();
                    ITDDLV tddlv = tddlvManager.GetTDDLV(getTDDLVParam);
                    if (tddlv is null)
                    {
                        // This return logs nothing, and the registered record and its node stay in
                        // place.
                        return;
                    }
                    tddlv.AddTDD(tdd);
                }
            }
        }

        private Object lockObj = new Object();

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Calling AddTDD after this throws, because AppSession is then null.
        /// </summary>
        public void Dispose()
        {
            AppSession = null;
            lockObj = null;
        }
    }
}
