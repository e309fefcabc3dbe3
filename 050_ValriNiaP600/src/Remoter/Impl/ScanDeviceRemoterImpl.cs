/*
 * Starts a DCP device scan on one local network card and turns each matching reply into a device
 * record. Scan builds a task with a timeout checker, a main worker and a singleton worker that
 * points back at this object, then runs it. Under the task lock it stores the card id, the card's
 * MAC address, a fresh request id and a network connector as task resources. It then starts the
 * connector and sends one broadcast Scan request. Replies arrive on OnDataReceived, which reads
 * the stored request id under the same lock and parses the frame with TDIFManager. When the ids
 * match, it formats the frame with TDDFManager and hands it to AppEngine.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;
using TorvoLin.Common.TATK;
using TorvoLin.P600.DCP;
using static TorvoLin.P600.DCP.DCPDataBlock;

namespace ValriNia.P600.Remoter.Impl
{
    [AppConfig(Name = "ScanDeviceRemoter", Type = typeof(IScanDeviceRemoter))]
    public class ScanDeviceRemoterImpl : IScanDeviceRemoter, ITTSingleton, IDisposable
    {
        //日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("TDIFactoryManager")]
        public ITDIFactoryManager TDIFManager;

        [AppResource("TDDFactoryManager")]
        public ITDDFactoryManager TDDFManager;

        [AppResource("AppEngine")]
        public ITAppEngine AppEngine;

        /// <summary>
        /// Set only through the Task property, since Scan never assigns it; Shutdown and Dispose
        /// act on it only when it is an ITTInstance.
        /// </summary>
        private object __Task;
        public object Task { get { return __Task; } set { __Task = value; } }

        public void Scan(string param)
        {
            if (string.IsNullOrEmpty(param) == true) return;
            //-----------------------------------------------------
            log.Debug("扫描设备...");
            ITTInstance task = new TTInstanceImpl();
            ITTTimeoutChecker checker = new TTTimeoutCheckerImpl();
            checker.Enable = true;
            // The timeout checker is configured before task.Run, so it is active from the start.
            checker.Total = 30;
            task.AddObject(checker);
            ITTMainWorker main_worker = new TTMainWorkerImpl();
            task.AddObject(main_worker);
            ITTSingletonWorker singleton_worker = new TTSingletonWorkerImpl();
            // The singleton worker points back at this instance, which implements ITTSingleton.
            singleton_worker.Singleton = this;
            task.AddObject(singleton_worker);
            task.Run();
            ITTLockWorker lock_worker = null;
            // The lock worker is looked up after Run; if it or its lock is missing, Scan returns
            // without setting any status.
            task.TryGetObject("LockWorker", out lock_worker);
            if (lock_worker == null) return;
            var task_lock = lock_worker.TaskLock;
            if (task_lock == null) return;
            bool is_error = true;
            //-----------------------------------------------------
            lock (task_lock)
            {
                //加载资源
                ITTResourceWorker resource_worker = null;
                task.TryGetObject("ResourceWorker", out resource_worker);
                if (resource_worker != null)
                {
                    //生成RequestId
                    int request_id = DCPXID.DCPType.GenerateXID();
                    //生成NetworkConnector
                    ITDCPNetworkConnector network_connector = new TDCPNetworkConnectorImpl();
                    network_connector.NetworkCardId = param;
                    string mac_address = network_connector.GetMACAddress();
                    // The callback is set before the connector starts, so frames received after
                    // startup reach OnDataReceived.
                    network_connector.OnDataReceived = OnDataReceived;
                    //加载资源
                    resource_worker.AddResource("NetworkCardId", new TTManagedResourceImpl<string>(param));
                    resource_worker.AddResource("MACAddress", new TTManagedResourceImpl<string>(mac_address));
                    // The request id from GenerateXID is stored here and later compared with each
                    // reply's RequestId, so only replies to this scan are kept.
                    resource_worker.AddResource("RequestId", new TTManagedResourceImpl<int>(request_id));
                    resource_worker.AddResource("NetworkConnector", network_connector);
                    //启动网络连接器
                    network_connector.Task = task;
                    network_connector.Startup();

                    //发送DCP扫描报文
                    DCPFrame send_frame = new DCPFrame();
                    send_frame.Sender.SetValue(mac_address);
                    // Requests go to this fixed address, and OnDataReceived drops frames addressed
                    // to it, so the request itself is not handled as a reply.
                    send_frame.Receiver.SetValue("01:0E:FC:00:00:00");
                    send_frame.Data.Header.FrameType = (DCPFrameType.Broadcast.CreateValue() as DCPFrameType._DCPValue);
                    send_frame.Data.Header.FrameMark = (DCPFrameMark.GetRequest.CreateValue() as DCPFrameMark._DCPValue);
                    // The XID carries request_id, the value that replies are matched against.
                    send_frame.Data.Header.XID = (DCPXID.DCPType.CreateValue(request_id) as DCPXID._DCPValue);
                    //初始化数据块
                    _DCPValue data = new _DCPValue();
                    data.Header = new DCPDataHeader._DCPValue();
                    data.Header.Option = (DCPDataOption.Broadcast.CreateValue() as DCPDataOption._DCPValue);
                    data.Header.ChildOption = DCPBroadcast.Scan.CreateValue();
                    // DCPLength starts empty and is filled in once the data block is attached
                    // below.
                    data.Header.DCPLength = new DCPLength._DCPValue();
                    //设置数据块
                    send_frame.Data.Data = data;
                    //更新数据块长度
                    send_frame.Data.Header.DCPLength.DCPLength = data.Length;
                    //发送扫描请求
                    byte[] send_bytes = send_frame.Bytes;
                    // send_frame.Bytes is read only after the length is set, so the serialized
                    // header carries the data block's real length.
                    network_connector.Send(send_bytes);
                    log.Debug("设备扫描请求已发送");
                    // Success here only means the request was sent; devices answer later through
                    // OnDataReceived.
                    is_error = false;
                }
                //-----------------------------------------------------
                if (is_error == true) task.UpdateStatus("Error");
            }
        }
        //停止后清理资源
        public void Shutdown()
        {
            // Shutdown only stops the task, while Dispose also drops the three resource
            // references.
            if (__Task == null) return;
            //-----------------------------------------------------
            ITTInstance task = __Task as ITTInstance;
            if (task == null) return;
            task.Shutdown();
        }
        //释放资源
        public void Dispose()
        {
            if (__Task == null) goto exit;
            //-----------------------------------------------------
            ITTInstance task = __Task as ITTInstance;
            if (task == null) goto exit;
            task.Shutdown();
            //-----------------------------------------------------
            exit:
            TDIFManager = null;
            TDDFManager = null;
            AppEngine = null;
        }

        private void OnDataReceived(object task, object source, byte[] data)
        {
            // As a receive callback, it returns quietly on any missing service, task, source MAC
            // or empty data instead of throwing.
            if (TDIFManager == null) return;
            if (TDDFManager == null) return;
            if (AppEngine == null) return;
            if (task == null) return;
            ITTInstance _task = task as ITTInstance;
            if (_task == null) return;
            JToken _source = source as JToken;
            if (_source == null) return;
            // The source must carry the local MACAddress, which is used below to recognise frames
            // this card sent.
            string mac_address = _source.Value<string>("MACAddress");
            if (string.IsNullOrEmpty(mac_address) == true) return;
            if (data == null) return;
            if (data.Length < 1) return;
            //-----------------------------------------------------
            //本机发送的帧忽略
            if (DCPFrameHelper.IsSendFrame(data, mac_address) == true) return;
            //面相全体的帧忽略
            if (DCPFrameHelper.IsBroadcastFrame(data, "01:0E:FC:00:00:00") == true) return;

            //获取锁
            var task_lock = TTLockHelper.GetTaskLock(task);
            // This is the lock Scan holds while storing RequestId, so the read below waits until
            // Scan has finished its setup.
            if (task_lock == null) return;
            int send_id = 0;
            lock (task_lock)
            {
                //获取RequestId
                send_id = TTResourceHelper.GetResource<int>(task, "RequestId");
            }
            //-----------------------------------------------------
            //转化成字符串，以便调试查看
            string hexdump = Encoding.ASCII.GetString(data);
            //解析成协议对象
            JToken jframe = TDIFManager.TryParse("Network", "TDCP2024", data);
            if (jframe == null) return;
            //-----------------------------------------------------
            log.Debug("[Source: " + _source + "][Data: " + jframe + "]");
            // Example: a scan sent with XID 4660 keeps only frames whose parsed RequestId is 4660,
            // so replies to other scans are ignored.
            int recv_id = jframe.Value<int>("RequestId");
            if (send_id == recv_id)
            {
                //解释成内部业务对象
                JToken jdev = TDDFManager.TryFormat(jframe);
                if (jdev == null) return;
                // The card id comes from the source's ScanInterface and is written to both
                // ScanInterface and NetworkCardId before the record is added.
                string netcard_id = _source.Value<string>("ScanInterface");
                jdev["ScanInterface"] = netcard_id;
                jdev["NetworkCardId"] = netcard_id;
                AppEngine.AddTDD(jdev);
            }
        }
    }
}
