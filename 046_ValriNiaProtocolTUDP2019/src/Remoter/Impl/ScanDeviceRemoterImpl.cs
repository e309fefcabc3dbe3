/*
 * Runs a network device scan. Scan opens a connector on the chosen network card, sends a JSON scan
 * request to the IPv4 broadcast address and keeps the running task in a field. Each reply reaches
 * OnDataReceived, which parses it through the TDI factory manager and keeps it only if its
 * RequestId equals the id stored on the task. A kept reply is formatted through the TDD factory
 * manager, tagged with the source's card and address, and handed to the TDNLV manager. Shutdown or
 * a matching timeout clears the stored task.
 */
using System;
using System.Net;
using System.Text;
using Mimevan.Tools;
using Mimevan.Tools.Ex;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.Exception;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Net.Local;
using Mimevan.Tools.Reflect.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

using ValriNia.ADR;
using ValriNia.Common.TATK;
using System.Net.NetworkInformation;

namespace ValriNia.Protocol.TUDP2019.Remoter.Impl {
    [AppService(Name = "ScanDeviceRemoter", Type = typeof(IScanDeviceRemoter))]
    public class ScanDeviceRemoterImpl : IScanDeviceRemoter {
        #region Logger
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region InjectedBeans
        [AppResource("TDIFactoryManager")]
        public ITDIFactoryManager TDIFManager;
        [AppResource("TDDFactoryManager")]
        public ITDDFactoryManager TDDFManager;
        [AppResource("TDNLVManager")]
        public ITDNLVManager TDNLVManager;
        #endregion

        #region Task
        /// <summary>
        /// Holds the task started by the latest Scan call; Shutdown and OnTimeout act on this
        /// reference.
        /// </summary>
        private ITTInstance Task;
        #endregion

        #region Scan
        public void Scan(JToken param) {
            // Only a ScanType of "Network" with a non-empty ScanInterface starts anything; any
            // other input returns without effect.
            string scanType = param.Value<string>("ScanType");
            
            if(scanType == "Network") {
                string scanInterface = param.Value<string>("ScanInterface");

                if (scanInterface != null && scanInterface.Length > 0) {

                    ITTInstance task = new TTInstanceImpl();

                    // Total is set to 30 and passed to the timeout worker as is; OnTimeout
                    // receives a task object, which it compares with the stored task.
                    ITTTimeoutCheckWorker timeoutWorker = new TTTimeoutCheckWorkerImpl();
                    timeoutWorker.Enable = true;
                    timeoutWorker.IsError = true;
                    timeoutWorker.BackWait = false;
                    timeoutWorker.Total = 30;
                    timeoutWorker.OnTimeout = OnTimeout;
                    task.TimeoutCheckWorker = timeoutWorker;

                    ITTMainWorker mainWorker = new TTMainWorkerImpl();
                    task.MainWorker = mainWorker;

                    INetworkConnector remoteConnector = new NetworkConnectorImpl();
                    remoteConnector.NetworkCardId = scanInterface;
                    remoteConnector.RemoteIPAddressString = "255.255.255.255";
                    remoteConnector.OnDataReceived = OnDataReceived;
                    // OnDataReceived expects a task whose main worker holds RequestId, which is
                    // why the connector is given this task.
                    remoteConnector.Task = task;
                    remoteConnector.RenderUI();
                    mainWorker.AddResource("RemoteConnector", remoteConnector);

                    task.Run();

                    Task = task;

                    remoteConnector.Startup();

                    string requestId = RemoteTaskConstClass.GenerateRequestId();
                    // Replies are matched against this id in OnDataReceived; a reply that arrives
                    // before the id is stored finds no id and is dropped.
                    mainWorker.AddResource("RequestId", requestId);

                    string requestTimestamp = RemoteTaskConstClass.GenerateTimestamp();

                    string requestMethod = "sytavik.event.property.scan";

                    // The request body is a JSON object with id, method and time keys, sent as
                    // UTF-8 bytes; TDIFactoryImpl reads the same id key back from replies.
                    JToken requestJToken = new JObject {
                        ["id"] = requestId,
                        ["method"] = requestMethod,
                        ["time"] = requestTimestamp
                    };

                    string requestJString = requestJToken.ToString();

                    byte[] requestBytes = Encoding.UTF8.GetBytes(requestJString);

                    remoteConnector.Send(requestBytes);
                }
            }

            

        }
        #endregion

        #region Shutdown
        /// <summary>
        /// Shuts the stored task down and clears it; it does nothing when no scan is running.
        /// </summary>
        public void Shutdown() {
            if (Task != null) {
                Task.Shutdown();
                Task = null;
            }
        }
        #endregion

        #region OnTimeout
        /// <summary>
        /// Clears the stored task only when the timed-out task is that same object, so a timeout
        /// from an older scan leaves a newer one in place; the task itself is not shut down here.
        /// </summary>
        public void OnTimeout(object task) {
            if (Task != null) {
                if(task != null) {
                    if(task == Task) {
                        Task = null;
                    }
                }
            }
        }
        #endregion

        #region ReceiveTask
        /// <summary>
        /// Each guard drops the reply without a trace: a sender that is not a task, a task with no
        /// RequestId, a source that is not a JToken, or data the TDI factories cannot parse.
        /// </summary>
        private void OnDataReceived(object task, object source, byte[] data) {
            if (task != null) {
                ITTInstance taskIns = task as ITTInstance;
                if (taskIns != null) {
                    ITTMainWorker mainWorker = taskIns.MainWorker;
                    if(mainWorker != null) {
                        string requestId = mainWorker.GetResource("RequestId") as string;
                        if(requestId != null && requestId.Length > 0) {

                            JToken sourceJToken = source as JToken;

                            if (sourceJToken != null) {

                                JToken scanResultJToken = TDIFManager.TryParse(data);

                                if(scanResultJToken != null) {

                                    // ScanType and Protocol are written onto the parsed result
                                    // before formatting, so the TDD factory manager receives them
                                    // along with the parsed fields.
                                    scanResultJToken["ScanType"] = "Network";
                                    scanResultJToken["Protocol"] = "TUDP2019";

                                    log.Debug("[Source: "+sourceJToken+ "][Data: "+ scanResultJToken+ "]");

                                    string responseId = scanResultJToken.Value<string>("RequestId");
                                    // Replies without an id, or with a different one, are ignored;
                                    // for example, a late reply carrying the id of an earlier scan
                                    // does not match the new RequestId.
                                    if (responseId != null && responseId.Length > 0 && responseId == requestId) {
                                        JToken deviceJToken = TDDFManager.TryFormat(scanResultJToken);
                                        if(deviceJToken != null) {
                                            // The interface, card and address are taken from the
                                            // connector's source object, not from the reply body.
                                            string scanType = sourceJToken.Value<string>("ScanType");
                                            string scanInterface = sourceJToken.Value<string>("ScanInterface");

                                            string networkCardId = sourceJToken.Value<string>("NetworkCardId");
                                            string ipAddressString = sourceJToken.Value<string>("IPAddress");
                                            deviceJToken["ScanType"] = scanType;
                                            deviceJToken["ScanInterface"] = scanInterface;
                                            deviceJToken["NetworkCardId"] = networkCardId;
                                            deviceJToken["IPAddress"] = ipAddressString;
                                            TDNLVManager.AddTDD(deviceJToken);
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
