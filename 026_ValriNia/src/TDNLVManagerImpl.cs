/*
 * Coordinates device records, their nodes and the list views that show them. List views are cached
 * in a two-level map, scan type then scan interface, and are made on first request by the
 * list-view factory manager. AddTDD hands a record to the data store, turns a copy tagged with the
 * new Id into a node, registers the node and forwards the copy to the matching view. Clear empties
 * the data store, the node store and the view for one scan type and interface, and ShowTDNLV
 * clears before it shows. Collaborators are looked up by name in AppSession on each call, and
 * every view lookup or view call happens under lockObj.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ValriNia
{
    /// <summary>
    /// 设备节点列表视图管理器实现
    /// </summary>
    [AppConfig(Name = "TDNLVManager", Type = typeof(ITDNLVManager))]
    public class TDNLVManagerImpl : ITDNLVManager, IDisposable
    {
        /// <summary>
        /// 应用程序会话对象
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// 添加一个新的设备数据
        /// </summary>
        /// <param name="param">添加设备数据参数</param>
        public void AddTDD(JToken param)
        {
            if (param == null)
            {
                log.Error("无法获取需要添加的设备数据");
                return;
            }
            //  续存设备数据
            ITDDCManager tddcManger = AppSession.GetAppBean("TDDCManager").GetValue<ITDDCManager>();
            // A null or empty Id is taken to mean a duplicate record, so nothing is built and no
            // view changes.
            string tddId = tddcManger.AddTDD(param);
            if (tddId == null || tddId.Length < 1)
            {
                log.Warn($"数据重复: TDD: {param.ToString()}");
                return;
            }
            //  生成新的节点视图对象
            JToken tdd = param.DeepClone();
            tdd["Id"] = tddId;
            ITDNFactoryManager tdnFactoryManager = AppSession.GetAppBean("TDNFactoryManager").GetValue<ITDNFactoryManager>();
            ITDN tdn = tdnFactoryManager.TryGenerate(tdd);
            if (tdn == null)
            {
                log.Warn($"无法为设备数据生成设备节点: TDD: {tdd.ToString()}");
                return;
            }
            //  添加设备节点视图
            ITDNCManager tdnManager = AppSession.GetAppBean("TDNCManager").GetValue<ITDNCManager>();
            // The node is registered before ScanType and ScanInterface are checked, so a record
            // missing either is still stored and made into a node, but reaches no list view.
            tdnManager.AddTDN(tdn);
            //  生成设备节点列表视图
            string scanType = param.Value<string>("ScanType");
            if (scanType == null || scanType.Length < 1)
            {
                log.Error("无法获取需要添加的设备数据的扫描类型");
                return;
            }
            string scanInterface = param.Value<string>("ScanInterface");
            if (scanInterface == null || scanInterface.Length < 1)
            {
                log.Error("无法获取需要添加的设备数据的扫描接口");
                return;
            }
            // Only the two key fields go into the lookup token, so a view created here by the
            // factory sees just ScanType and ScanInterface, not the whole record.
            JToken tdnlvGet = new JObject();
            tdnlvGet["ScanType"] = scanType;
            tdnlvGet["ScanInterface"] = scanInterface;
            lock (lockObj)
            {
                ITDNLV tdnlv = GetTDNLVInner(tdnlvGet);
                if (tdnlv != null)
                {
                    //  设备节点列表视图添加设备数据
                    tdnlv.AddTDD(tdd);
                }
            }
        }

        /// <summary>
        /// 显示设备节点列表视图
        /// </summary>
        /// <param name="param">显示设备节点列表视图参数</param>
        public void ShowTDNLV(JToken param)
        {
            // Clearing first means the shown view starts empty, and its data and nodes are removed
            // from the stores each time it is shown.
            Clear(param);
            ITDNLV tdnlv = GetTDNLV(param);
            if (tdnlv != null)
            {
                // The view has to be a WinForms control to be shown; one that is not is logged and
                // nothing is shown.
                Control ctrl = tdnlv as Control;
                if (ctrl != null)
                {
                    ITMainWindow mainWindowForm = AppSession.GetAppBean("TMainWindow").GetValue<ITMainWindow>();
                    mainWindowForm.ShowControl(ctrl);
                }
                else
                {
                    log.Error($"无法将设备节点列表视图转换为控件: ShowTDNLVParam: {param.ToString()}");
                }
            }
            else
            {
                log.Error($"无法获取需要显示的设备节点列表视图: ShowTDNLVParam: {param.ToString()}");
                ITMainWindow mainWindowForm = AppSession.GetAppBean("TMainWindow").GetValue<ITMainWindow>();
                // When no view can be found or made, ShowControl is still called, with null.
                mainWindowForm.ShowControl(null);
            }
        }

        /// <summary>
        /// 获取指定节点列表视图中已添加的所有设备数据
        /// </summary>
        /// <param name="param">获取设备数据列表参数</param>
        /// <returns>设备数据列表</returns>
        public JArray GetTDDList(JToken param)
        {
            // Null when a key field is missing or no view can be made; otherwise whatever the view
            // returns.
            JArray result = null;
            if (param == null)
            {
                log.Error("无法获取获取设备数据列表的参数");
                return result;
            }
            string scanType = param.Value<string>("ScanType");
            if (scanType == null || scanType.Length < 1)
            {
                log.Error("无法获取获取设备数据列表的参数的扫描类型");
                return result;
            }
            string scanInterface = param.Value<string>("ScanInterface");
            if (scanInterface == null || scanInterface.Length < 1)
            {
                log.Error("无法获取获取设备数据列表的参数的扫描接口");
                return result;
            }
            JToken tdnlvGet = new JObject();
            tdnlvGet["ScanType"] = scanType;
            tdnlvGet["ScanInterface"] = scanInterface;
            lock (lockObj)
            {
                ITDNLV tdnlv = GetTDNLVInner(tdnlvGet);
                if (tdnlv != null)
                {
                    result = tdnlv.GetTDDList();
                }
            }
            return result;
        }

        /// <summary>
        /// 应用设备节点列表视图的过滤器设置
        /// </summary>
        /// <param name="param">应用过滤器参数</param>
        public void ApplyFilter(JToken param)
        {
            if (param == null)
            {
                log.Error("无法获取需要应用的过滤器");
                return;
            }
            string scanType = param.Value<string>("ScanType");
            if (scanType == null || scanType.Length < 1)
            {
                log.Error("无法获取过滤器的扫描类型");
                return;
            }
            string scanInterface = param.Value<string>("ScanInterface");
            if (scanInterface == null || scanInterface.Length < 1)
            {
                log.Error("无法获取过滤器的扫描接口");
                return;
            }
            JToken tdnlvGet = new JObject();
            tdnlvGet["ScanType"] = scanType;
            tdnlvGet["ScanInterface"] = scanInterface;
            lock (lockObj)
            {
                ITDNLV tdnlv = GetTDNLVInner(tdnlvGet);
                if (tdnlv != null)
                {
                    // The view receives the caller's full filter token, not the narrowed lookup
                    // token.
                    tdnlv.ApplyFilter(param);
                }
            }
        }

        /// <summary>
        /// 清空指定的设备节点列表视图
        /// </summary>
        /// <param name="param">清空设备节点列表视图参数</param>
        public void Clear(JToken param)
        {
            if (param == null)
            {
                log.Error("无法获取清空设备节点列表的参数");
                return;
            }
            string scanType = param.Value<string>("ScanType");
            if (scanType == null || scanType.Length < 1)
            {
                log.Error("无法获取清空设备节点列表的参数的扫描类型");
                return;
            }
            string scanInterface = param.Value<string>("ScanInterface");
            if (scanInterface == null || scanInterface.Length < 1)
            {
                log.Error("无法获取清空设备节点列表的参数的扫描接口");
                return;
            }
            JToken tdnlvGet = new JObject();
            tdnlvGet["ScanType"] = scanType;
            tdnlvGet["ScanInterface"] = scanInterface;
            //  清空指定的设备数据列表
            ITDDCManager tddcManager = AppSession.GetAppBean("TDDCManager").GetValue<ITDDCManager>();
            // Data first, then nodes, then the view, each store given only the two key fields; the
            // two stores are cleared outside lockObj.
            tddcManager.Clear(tdnlvGet);
            //  清空指定的设备节点视图列表
            ITDNCManager tdnManager = AppSession.GetAppBean("TDNCManager").GetValue<ITDNCManager>();
            tdnManager.Clear(tdnlvGet);
            //  清空设备节点列表视图
            lock (lockObj)
            {
                // A view that does not exist yet is created here only to be cleared.
                ITDNLV tdnlv = GetTDNLVInner(tdnlvGet);
                if (tdnlv != null)
                {
                    tdnlv.Clear();
                }
            }
        }

        /// <summary>
        /// 获取指定的设备节点列表视图
        /// </summary>
        /// <param name="param">获取设备节点列表视图参数</param>
        /// <returns>设备节点列表视图</returns>
        public ITDNLV GetTDNLV(JToken param)
        {
            // Same lookup as GetTDNLVInner, but with its own checks and locking, and it passes the
            // caller's full token to the factory.
            ITDNLV result = null;
            if (param == null)
            {
                log.Error("无法获取获取设备节点列表视图的参数");
                return result;
            }
            string scanType = param.Value<string>("ScanType");
            if (scanType == null || scanType.Length < 1)
            {
                log.Error($"无法获取取获取设备节点列表视图的参数的扫描类型: GetTDNLVParam: {param.ToString()}");
                return result;
            }
            string scanInterface = param.Value<string>("ScanInterface");
            if (scanInterface == null || scanInterface.Length < 1)
            {
                log.Error($"无法获取取获取设备节点列表视图的参数的扫描接口: GetTDNLVParam: {param.ToString()}");
                return result;
            }
            lock (lockObj)
            {
                Dictionary<string, ITDNLV> tdnlvList = null;
                if (TDNLVList.ContainsKey(scanType))
                {
                    tdnlvList = TDNLVList[scanType] as Dictionary<string, ITDNLV>;
                }
                else
                {
                    // The inner map for a new scan type is kept even when making the view below
                    // fails, so it can stay empty.
                    tdnlvList = new Dictionary<string, ITDNLV>();
                    TDNLVList.Add(scanType, tdnlvList);
                }
                if (tdnlvList.ContainsKey(scanInterface))
                {
                    result = tdnlvList[scanInterface];
                }
                else
                {
                    ITDNLVFactoryManager tdnlvFactoryManager = AppSession.GetAppBean("TDNLVFactoryManager").GetValue<ITDNLVFactoryManager>();
                    result = tdnlvFactoryManager.Generate(param);
                    // A failed creation caches nothing, so the next request for the same pair asks
                    // the factory again.
                    if (result == null)
                    {
                        log.Error($"无法生成设备节点列表视图: GenerateTDNLVParam: {param.ToString()}");
                        return result;
                    }
                    tdnlvList.Add(scanInterface, result);
                }
            }
            return result;
        }

        private object lockObj = new object();
        /// <summary>
        /// Scan type, then scan interface, then view; the inner maps are Dictionary&lt;string,
        /// ITDNLV&gt; stored as object and cast back on each read.
        /// </summary>
        private Dictionary<string, object> TDNLVList = new Dictionary<string, object>();

        #region IDispose接口实现

        /// <summary>
        /// 释放应用程序资源
        /// </summary>
        public void Dispose()
        {
            if (TDNLVList != null)
            {
                foreach (string scanType in TDNLVList.Keys)
                {
                    Dictionary<string, ITDNLV> tdnlvList = TDNLVList[scanType] as Dictionary<string, ITDNLV>;
                    foreach (string scanInterface in tdnlvList.Keys)
                    {
                        ITDNLV tdnlv = tdnlvList[scanInterface];
                        try
                        {
                            // Each view's UI is closed in its own try, so one failure does not
                            // stop the rest; the views are not disposed here.
                            tdnlv.CloseUI();
                        }
                        catch(Exception ex)
                        {
                            log.Error(ex, $"销毁设备节点列表视图时发生错误");
                        }
                    }
                    tdnlvList.Clear();
                }
                TDNLVList.Clear();
                TDNLVList = null;
                AppSession = null;
                lockObj = null;
            }
        }
        #endregion

        #region 私有方法

        //  获取指定节点列表视图内部方法
        private ITDNLV GetTDNLVInner(JToken param)
        {
            // Expects the caller to hold lockObj and to have checked both key fields, as AddTDD,
            // GetTDDList, ApplyFilter and Clear do before calling it.
            ITDNLV result = null;
            string scanType = param.Value<string>("ScanType");
            string scanInterface = param.Value<string>("ScanInterface");
            Dictionary<string, ITDNLV> tdnlvList = null;
            if (TDNLVList.ContainsKey(scanType))
            {
                tdnlvList = TDNLVList[scanType] as Dictionary<string, ITDNLV>;
            }
            else
            {
                tdnlvList = new Dictionary<string, ITDNLV>();
                TDNLVList.Add(scanType, tdnlvList);
            }
            if (tdnlvList.ContainsKey(scanInterface))
            {
                result = tdnlvList[scanInterface];
            }
            else
            {
                ITDNLVFactoryManager tdnlvFactoryManager = AppSession.GetAppBean("TDNLVFactoryManager").GetValue<ITDNLVFactoryManager>();
                result = tdnlvFactoryManager.Generate(param);
                // As in GetTDNLV, a failed creation caches nothing, so the lookup is tried again
                // on the next call.
                if (result == null)
                {
                    log.Error($"无法生成设备节点列表视图: GenerateTDNLVParam: {param.ToString()}");
                    return result;
                }
                tdnlvList.Add(scanInterface, result);
            }
            return result;
        }

        #endregion

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
