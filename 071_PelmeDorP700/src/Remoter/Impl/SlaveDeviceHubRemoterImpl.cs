/*
 * Fetches a slave device list from a remote controller over a network connection, replaces the
 * stored list for that parent controller, and writes the controller's IP address. AddDeviceList
 * builds a task from workers and uses GetIPAddress to pick a network card and remote address. It
 * stores the connector, request identifiers and a receive buffer as task resources, sends the
 * first "begin" request through Restart, and then blocks on an AutoResetEvent. Each reply reaches
 * OnDataReceived, which appends the frame and asks for more through Next until a frame with cmd
 * "end" arrives, then parses the XML and saves the devices in one SQL transaction. OnCheckTask
 * resends after 12 seconds of silence, and OnCancel sends a cancel message carrying the same
 * request id and method.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using PelmeDor.P700.Service;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.Remoter.Impl
{
    /// <summary>
    /// The public AppResource fields are read but never assigned in this class, so they must be set
    /// from outside before AddDeviceList or any callback runs; the attribute lists the name
    /// "SlaveDeviceHubRemoter" and the interface ISlaveDeviceHubRemoter.
    /// </summary>
    [AppService(Names = new string[] { "SlaveDeviceHubRemoter" }, Types = new Type[] { typeof(ISlaveDeviceHubRemoter) })]
    public class SlaveDeviceHubRemoterImpl : ISlaveDeviceHubRemoter
    {
        // LOG工具
        static Logger log = LogManager.GetCurrentClassLogger();

        // 事件服务客户端
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        // multi language helper
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        // User role
        [AppResource("UserRole")]
        public int UserRole;

        // GUI stack
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        // logger GUI
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        // device xml reader
        [AppResource("RemoteCI710SlaveDeviceXmlReader")]
        public ICI710SlaveDeviceXmlReader DeviceXmlReader;

        // device adapter
        [AppResource("RemoteCI710SlaveDeviceAdapter")]
        public ICI710SlaveDeviceAdapter DeviceAdapter;

        // 设备 service
        [AppResource("DataLinkSlaveDeviceService")]
        public IDataLinkSlaveDeviceService DeviceService;

        // sql session;
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        // add remote device
        public void AddDeviceList(JToken param)
        {
            // parent id
            String ParentId = param.Value<String>("ParentId");

            // task
            ITTInstance task = new TTInstanceImpl();
            {
                // create task ui worker
                ITTUIWorker worker = new TTUIWorkerImpl();

                // create remote task page
                worker.OnCreateUI = () => new SlaveDeviceHubRemoteTaskPage();

                // add worker
                task.AddObject(worker);

                // check worker
                ITTCheckWorker check = new TTCheckWorkerImpl();
                // The check worker starts disabled and is switched on only after the connector and
                // all resources are registered, so OnCheckTask cannot resend before there is a
                // connector to send through; if setup fails it stays off.
                check.Enable = false;
                check.OnCheck = OnCheckTask;
                // ErrorMax is 6, the same limit OnCheckTask applies itself through
                // buffer.ErrorCount.
                check.ErrorMax = 6;

                // add worker
                task.AddObject(check);

                // cancel worker
                ITTCancelWorker cancel = new TTCancelWorkerImpl();
                // On cancel, OnCancel looks the connector up in this task's resources and sends a
                // "cancel" message with the stored request id and method.
                cancel.OnCancel = OnCancel;

                // add worker
                task.AddObject(cancel);

                // create task main worker
                ITTMainWorker main = new TTMainWorkerImpl();

                // add worker
                task.AddObject(main);

                // create task singleton worker
                ITTSingletonWorker singleton = new TTSingletonWorkerImpl();
                singleton.Singleton = this;

                // add worker
                task.AddObject(singleton);

                // run task
                task.Run();

                // set logger gui
                LoggerGUI.LoggerGUI = worker.TaskUI as ILoggerGUI;

                // get task lock
                object taskLock = TTLockHelper.GetTaskLock(task);

                // check
                if (taskLock == null)
                {
                    // shutdown
                    task.Shutdown();

                    // A task without a lock object is shut down before any request is sent, so no
                    // connector is created and no status is set.
                    return;
                }

                // are reset event
                AutoResetEvent are = null;

                // ok
                bool ok = true;

                // lock
                lock (taskLock)
                {
                    // get ip address
                    JToken remoteJToken = GetIPAddress(param);

                    // check
                    if (remoteJToken == null)
                    {
                    }
                    else
                    {
                        // get network card id
                        string networkCardId = remoteJToken.Value<String>("NetworkCardId");

                        // get remote ip adress
                        string remoteIPAddress = remoteJToken.Value<String>("IPAddress");

                        // get resource worker
                        ITTResourceWorker resWorker = null;
                        // The resource worker is looked up under the key "ResourceWorker"; if the
                        // task has none, the jump to end leaves ok true and the task is marked
                        // "Error".
                        task.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);
                        if (resWorker == null)
                        {
                            goto end;
                        }

                        // create connector
                        ITTResourceWorker wResWorker = resWorker;
                        // The connector gets this class's OnDataReceived as its callback and this
                        // task as its Task; OnDataReceived takes the task as its first argument
                        // and reads all transfer state from the task's resources.
                        INetworkConnector connector = new NetworkConnectorImpl();
                        connector.NetworkCardId = networkCardId;
                        connector.RemoteIPAddressString = remoteIPAddress;
                        connector.OnDataReceived = OnDataReceived;
                        // Restart, Next, OnCancel and OnDataReceived all fetch the connector under
                        // the key "NetworkConnector", so the key used here must stay the same.
                        connector.Task = task;
                        wResWorker.AddResource<INetworkConnector>("NetworkConnector", connector);

                        // add resource
                        wResWorker.AddResource<TTManagedResourceImpl<string>>("ParentId", new TTManagedResourceImpl<string>(ParentId));
                        // OnDataReceived reads ParentId to know which controller's list to
                        // replace, and NetworkCardId to drop replies that came from another card.
                        wResWorker.AddResource<TTManagedResourceImpl<string>>("NetworkCardId", new TTManagedResourceImpl<string>(networkCardId));

                        // create request id
                        String requestMethod = "sytavik.event.get.config";
                        // The same request id and method go into every begin, continue and cancel
                        // message, and OnDataReceived drops replies whose RequestId or MethodName
                        // differs.
                        String requestId = RemoteTaskConstClass.GenerateRequestId();

                        // add resource
                        wResWorker.AddResource<TTManagedResourceImpl<string>>("RequestMethod", new TTManagedResourceImpl<string>(requestMethod));
                        wResWorker.AddResource<TTManagedResourceImpl<string>>("RequestId", new TTManagedResourceImpl<string>(requestId));

                        // create event buffer
                        IFileReceiveBuffer buffer = new FileReceiveBufferImpl();

                        // add resource
                        wResWorker.AddResource<IFileReceiveBuffer>("DataBuffer", buffer);

                        // enable check
                        check.Enable = true;

                        // startup
                        connector.Startup();

                        // create are
                        are = new AutoResetEvent(false);

                        // set are
                        main.ARE = are;

                        // restart
                        Restart(task);

                        // ok
                        ok = false;
                    }
                // Reached both by falling out of the branch and by the goto; ok is still true only
                // when GetIPAddress found no card or the resource worker is missing, and only
                // those cases mark the task "Error" here.
                end:
                    // check
                    if (ok)
                    {
                        // update
                        task.UpdateStatus("Error");
                    }
                }

                // wait
                if (are != null)
                {
                    // wait
                    are.WaitOne();

                    // dispose
                    are.Dispose();
                }
            }
        }

        // 获取 IP地址
        private JToken GetIPAddress(JToken param)
        {
            // O/P
            JToken NetworkCardJToken = null;

            // IP Address List
            List<string> IPAddressList = new List<string>();

            // PLC ID
            string ParentId = param.Value<String>("ParentId");

            // get device
            {
                // get device
                JToken CPUJToken = null;
                // Collects candidate IP addresses for the controller and maps the first usable one
                // to a network card, returning a JObject with NetworkCardId and IPAddress, or null
                // when no card is found. Candidates come from the controller record (only for
                // roles below Tester), from its Ethernet ports and from /TRSM/GetIPAddress.
                // CPUJToken is read right after Request() returns, so a result that arrived later
                // would look like null here.
                ServerClient.CreateRequest("/CPU/GetCPU", ParentId)
                .Success(deviceObject =>
                {
                    // The "as JToken" cast turns a reply of any other type into null, which is
                    // then handled the same as a failed request.
                    CPUJToken = deviceObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "无法获取控制器设备");
                })
                .Request();

                // check
                if (CPUJToken == null)
                {
                    // Without a controller record neither the controller address nor the port list
                    // is read, but the TRSM address and the scanner lookup after end still run.
                    goto end;
                }

                // 设备 IP 地址
                if (UserRole < UserRoleEnum.Tester)
                {
                    // The controller's own address becomes a candidate only for roles below
                    // Tester; for other roles the ports and the TRSM address still supply
                    // candidates.
                    string ipAddress2 = CPUJToken.Value<String>("IPAddress");
                    if (ipAddress2 != null && ipAddress2.Length > 0)
                    {
                        IPAddressList.Add(ipAddress2);
                    }
                }

                // create port list
                JArray ethJArray = null;
                ServerClient.CreateRequest("/ETHPort/GetPortList", ParentId)
                .Success(ethListObject =>
                {
                    ethJArray = ethListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "无法获取网络端口列表");
                })
                .Request();

                // check
                if (ethJArray == null)
                {
                    // error
                    goto end;
                }; if (ethJArray.Count < 1)
                {
                    // An empty port list also skips to end, and the controller address already
                    // added stays in the list.
                    goto end;
                }
                // 网络端口的 IP 地址
                foreach (JToken ethJToken in ethJArray)
                {
                    string ipAddress2 = ethJToken.Value<String>("IPAddress");
                    // Null and empty addresses are skipped because a null candidate would compare
                    // equal to a scanner entry that has no IPAddress under string ==.
                    if (ipAddress2 != null && ipAddress2.Length > 0)
                    {
                        IPAddressList.Add(ipAddress2);
                    }
                }
            }
        // Everything after this label runs on every path, including the early exits above.
        end:
            // get device ip address
            string ipAddress3 = null;
            ServerClient.CreateRequest("/TRSM/GetIPAddress")
            .Success(ipAddressObject =>
            {
                ipAddress3 = ipAddressObject as string;
            })
            .Error(ex =>
            {
                log.Error(ex, "无法获取控制器设备的IP地址");
            })
            .Request();
            // The TRSM address is appended last, so it is tried after the controller and port
            // addresses only in the card lookup's list order; the scanner match below does not
            // depend on candidate order.
            if (ipAddress3 != null && ipAddress3.Length > 0)
            {
                IPAddressList.Add(ipAddress3);
            }

            // 所有设备
            JArray deviceJArray = null;
            // Each entry of the scanner list is expected to carry an IPAddress and a
            // NetworkCardId.
            ServerClient.CreateRequest("/Remoter/DeviceScanner/GetCPUList")
            .Success(deviceListObject =>
            {
                deviceJArray = deviceListObject as JArray;
            })
            .Error(ex =>
            {
                log.Error(ex, "无法获取控制器设备列表");
            })
            .Request();

            //  check
            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                if (IPAddressList.Count > 0)
                {
                    // The outer loop walks scanner devices in list order and the inner loop walks
                    // the candidates, so the first scanner device matching any candidate wins. For
                    // example, candidates [A, B] and scanner devices [B, A] give the card of the
                    // device listed with B.
                    foreach (JToken deviceJToken in deviceJArray)
                    {
                        string ipAddress = deviceJToken.Value<String>("IPAddress");
                        foreach (string ipAddress2 in IPAddressList)
                        {
                            // Only the address is compared; the card id is taken from the same
                            // scanner entry.
                            if (ipAddress2 == ipAddress)
                            {
                                // 产生网络卡
                                string id = deviceJToken.Value<String>("NetworkCardId");

                                // create
                                NetworkCardJToken = new JObject();
                                NetworkCardJToken["NetworkCardId"] = id;
                                NetworkCardJToken["IPAddress"] = ipAddress;

                                // break
                                break;
                            }
                        }

                        // check
                        if (NetworkCardJToken != null)
                        {
                            // break
                            break;
                        }
                    }
                }
            }

            // The card lookup service is asked only when the scanner gave no match and at least
            // one candidate exists; with no candidates the method returns null.
            if (NetworkCardJToken == null)
            {
                if (IPAddressList != null && IPAddressList.Count > 0)
                {
                    // create newtork card
                    JToken networkCardJToken = null;
                    // The whole candidate list is sent as one JSON array, and the service chooses
                    // the card.
                    ServerClient.CreateRequest("/TATK/NetworkCard/GetCardId", JArray.FromObject(IPAddressList))
                    .Success(NetworkCardObject =>
                    {
                        networkCardJToken = NetworkCardObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "获取网卡信息时发生错误");
                    })
                    .Request();

                    // check
                    if (networkCardJToken != null)
                    {
                        NetworkCardJToken = new JObject();
                        NetworkCardJToken["NetworkCardId"] = networkCardJToken.Value<String>("NetworkCardId");
                        // Here the returned address comes from the reply's RemoteIPAddress field,
                        // not from the candidate list.
                        NetworkCardJToken["IPAddress"] = networkCardJToken.Value<String>("RemoteIPAddress");
                    }
                }
            }

            // When this is null, AddDeviceList sends nothing and marks the task "Error".
            return NetworkCardJToken;
        }


        // update ip address
        private void UpdateIPAddress(JToken param)
        {
            // plc ud
            string ParentId = param.Value<String>("ParentId");

            // ip address
            string ipAddress = param.Value<String>("IPAddress");

            // get device
            
            {
                // Reads the controller record for ParentId, overwrites its IPAddress and sends the
                // record back through /CPU/UpdateCPU; if the record cannot be read, nothing is
                // updated. OnDataReceived calls this inside its SQL transaction, after the device
                // list has been rewritten.
                JToken deviceJToken = null;
                ServerClient.CreateRequest("/CPU/GetCPU", ParentId)
                .Success(deviceObject =>
                {
                    deviceJToken = deviceObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "无法获取控制器设备");
                })
                .Request();

                // check
                if (deviceJToken == null)
                {
                    // error
                    goto label;
                }
                // update
                deviceJToken["IPAddress"] = ipAddress;
                // Failures reported through the Error callback are only logged here.
                ServerClient.CreateRequest("/CPU/UpdateCPU", deviceJToken)
                .Error(ex =>
                {
                    log.Error(ex, "无法修改控制器设备");
                })
                .Request();
            }
            // The label makes a missing controller record a silent no-op.
            label:;
        }

        // check
        private bool OnCheckTask(Object task)
        {
            // ok
            bool ok = true;

            // check
            if (task == null)
            {
                // Returns true while the transfer looks healthy, and false when the last request
                // timed out or no send time was ever recorded. A null task, or a missing resource
                // worker or buffer, counts as healthy. On failure it resends, restarting from
                // offset 0 when buffer.FileSeek is null and otherwise continuing from FileSeek.
                goto end;
            }

            // cast
            ITTInstance taskInstance = task as ITTInstance;
            if (taskInstance == null)
            {
                goto end;
            }

            // resource
            ITTResourceWorker resWorker = null;
            taskInstance.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);
            if (resWorker == null)
            {
                goto end;
            }

            // get data buffer
            IFileReceiveBuffer buffer = resWorker.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (buffer == null)
            {
                goto end;
            }

            // send time
            if (buffer.SendTime.HasValue)
            {
                // executed
                DateTime closedTime = DateTime.Now;

                // execute timespan
                TimeSpan timespan = closedTime - buffer.SendTime.Value;

                // timeout
                TimeSpan timeout = new TimeSpan(0, 0, 12);

                // check
                if (timespan >= timeout)
                {
                    // error
                    ok = false;

                    // check
                    if (buffer.ErrorCount < 6)
                    {
                        // increment
                        buffer.ErrorCount++;
                        // Example: a request sent 12 seconds ago gives a timespan equal to the
                        // timeout, so it is resent, while one sent 11.9 seconds ago is left alone.
                        // ErrorCount is raised before each resend, so from 0 it allows six
                        // resends; after that the check only returns false.
                        try
                        {
                            // restart
                            if (buffer.FileSeek == null)
                            {
                                // No frame offset is known yet, so the whole transfer starts again
                                // from file_seek 0.
                                Restart(task);
                            }
                            else
                            {
                                // Frames have arrived, so the request continues from the stored
                                // offset instead of fetching everything again.
                                Next(task);
                            }
                        }
                        catch (Exception exc)
                        {
                            // error logging
                            log.Error(exc, "执行任务检查时发生错误");
                        }
                    }
                }
            }
            else
            {
                // error
                ok = false;

                // check
                if (buffer.ErrorCount < 6)
                {
                    // increment
                    buffer.ErrorCount++;
                    // A buffer with no send time is treated as an immediate timeout, under the
                    // same limit of six resends.
                    try
                    {
                        // restart
                        if (buffer.FileSeek == null)
                        {
                            Restart(task);
                        }
                        else
                        {
                            Next(task);
                        }
                    }
                    catch (Exception exc)
                    {
                        // error logging
                        log.Error(exc, "执行任务检查时发生错误");
                    }
                }
            }
        end:
            // return
            return ok;
        }


        // cancel
        private bool OnCancel(Object task)
        {
            // check
            if (task == null)
            {
                // Always returns true, including when the task, resource worker or connector is
                // missing and nothing is sent.
                goto end;
            }

            // cast
            ITTInstance taskInstance = task as ITTInstance;
            if (taskInstance == null)
            {
                goto end;
            }

            // resource
            ITTResourceWorker resWorker = null;
            taskInstance.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);
            if (resWorker == null)
            {
                goto end;
            }

            // get network connector
            INetworkConnector connector = resWorker.GetResource<INetworkConnector>("NetworkConnector");
            if (connector == null)
            {
                goto end;
            }

            // get RequestId
            string requestId = resWorker.GetResource<String>("RequestId");

            // get RequestMethod
            string requestMethod = resWorker.GetResource<String>("RequestMethod");

            // 产生响应时间
            string responseTime = RemoteTaskConstClass.GenerateTimestamp();

            // create response
            JToken cancelJToken = new JObject();
            // The cancel message has the same shape as the begin and continue requests from
            // Restart and Next: the transfer's id and method, cmd "cancel" and a fresh timestamp.
            cancelJToken["id"] = requestId;
            cancelJToken["method"] = requestMethod;
            cancelJToken["cmd"] = "cancel";
            cancelJToken["time"] = responseTime;
            byte[] cancelBytes = RemoteTaskConstClass.ToByteArray(cancelJToken);

            // cancel request
            connector.Send(cancelBytes);
        end:
            // return true
            return true;
        }


        // on data received
        private void OnDataReceived(Object task, Object source, byte[] dataBytes)
        {
            // check
            if (task == null)
            {
                // Handles one packet from the connector. The packet is ignored unless source is a
                // JToken naming the replying card and address, and the task has a lock plus main,
                // resource, check and UI workers, a Form as its UI and a data buffer. Inside the
                // task lock it decodes a FileDataStruct and drops it unless card, method and
                // request id match the stored ones. It then appends the data and either requests
                // the next part or, on "end", parses and stores the device list.
                goto end;
            }

            // cast
            ITTInstance taskInstance = task as ITTInstance;
            if (taskInstance == null)
            {
                goto end;
            }

            // get task lock
            object taskLock = TTLockHelper.GetTaskLock(taskInstance);
            // The lock is obtained from TTLockHelper for the task, as AddDeviceList does, and the
            // packet is processed only while holding it.
            if (taskLock == null)
            {
                goto end;
            }

            // main work
            ITTMainWorker mainWorker = null;
            taskInstance.TryGetObject<ITTMainWorker>("MainWorker", out mainWorker);
            if (mainWorker == null)
            {
                goto end;
            }

            // resource work
            ITTResourceWorker resWorker = null;
            taskInstance.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);
            if (resWorker == null)
            {
                goto end;
            }

            // check work
            ITTCheckWorker checkWorker = null;
            taskInstance.TryGetObject<ITTCheckWorker>("CheckWorker", out checkWorker);
            if (checkWorker == null)
            {
                goto end;
            }

            // UI
            ITTUIWorker UIWorker = null;
            taskInstance.TryGetObject<ITTUIWorker>("UIWorker", out UIWorker);
            if (UIWorker == null)
            {
                goto end;
            }

            // cast
            Form form = UIWorker.TaskUI as Form;
            // The form becomes the owner of the error message box shown when a reply has a
            // non-zero Code.
            if (form == null)
            {
                goto end;
            }

            // get data buffer
            IFileReceiveBuffer buffer = resWorker.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (buffer == null)
            {
                goto end;
            }

            // cast
            JToken eth = source as JToken;
            // The source token supplies the replying card's NetworkCardId for the match and the
            // IPAddress that is later written to the controller record.
            if (eth == null)
            {
                goto end;
            }

            // sync
            lock (taskLock)
            {
                // file
                Object dataObject = null;

                // check
                if (RemoteTaskConstClass.TryGetObject(dataBytes, typeof(FileDataStruct), out dataObject) == true)
                {
                    // check
                    if (dataObject == null)
                    {
                        // A packet that cannot be decoded, or decodes to null, is dropped without
                        // a status change; the check worker then resends after the timeout.
                        goto label;
                    }

                    // cast
                    FileDataStruct fileData = (FileDataStruct)dataObject;
                    if (fileData == null)
                    {
                        goto label;
                    }

                    // network card id
                    string networkCardId = resWorker.GetResource<String>("NetworkCardId");

                    // request id
                    string requestId = resWorker.GetResource<String>("RequestId");

                    // method name
                    string methodName = resWorker.GetResource<String>("RequestMethod");

                    // parent id
                    string parentId = resWorker.GetResource<String>("ParentId");

                    // response network card id
                    string respNetworkCardId = eth.Value<String>("NetworkCardId");

                    // ip address
                    string ipAddress = eth.Value<String>("IPAddress");

                    // response request id
                    string respRequestId = fileData.RequestId;

                    // 响应方法
                    string responseMethod = fileData.MethodName;

                    // check
                    if (respNetworkCardId != networkCardId)
                    {
                        // Replies from another card, for another method or with another request id
                        // are dropped silently, so they neither add frames nor reset the timeout.
                        goto label;
                    }
                    // check
                    if (responseMethod != methodName)
                    {
                        goto label;
                    }
                    // check
                    if (respRequestId != requestId)
                    {
                        goto label;
                    }

                    // check
                    if (fileData.Code == 0)
                    {
                        // add frame
                        buffer.AddFrame(fileData.FileSeek, fileData.Buffer.Skip(0).Take(fileData.BufSize).ToArray());

                        // check
                        if (fileData.Cmd == "end")
                        {
                            // check
                            checkWorker.Enable = false;

                            // On the final frame the check worker is switched off so that no
                            // resend can start while the list is parsed and saved, and cancel is
                            // disabled in the task UI.
                            TTUIHelper.UpdateCanCancel(task, false);

                            // This translated message is shown in the logger GUI while the list is
                            // being stored.
                            String thisPleaseContact = LanguageHelper.Translate("${P700.Remote.Slave.AddingSlaveDevice}");

                            // show logger gui
                            LoggerGUI.ShowMessage(thisPleaseContact);

                            // get data string
                            string dataString = buffer.GetDataString();

                            // check
                            if (string.IsNullOrEmpty(dataString))
                            {
                                // An empty result is only logged; the stored list is left
                                // unchanged and the task still ends as "Stop".
                                log.Error("无法获取从站设备列表的字符串");
                            }
                            else
                            {
                                // device json array
                                JArray deviceArray = null;

                                try
                                {
                                // create xml
                                XmlDocument xmlDoc = new XmlDocument();
                                // With XmlResolver set to null, loading does not fetch external
                                // DTDs or entities referenced by the received text.
                                xmlDoc.XmlResolver = null;
                                // Malformed XML throws here and is caught below, which marks the
                                // task as failed without touching the stored list.
                                xmlDoc.LoadXml(dataString);

                                // 获取所有子节点
                                XmlNodeList ciNodeList = xmlDoc.DocumentElement.SelectNodes("CI");
                                // A null node list leaves deviceArray null and still goes on to
                                // the transaction, where ClearDeviceList runs; a reply with no CI
                                // elements therefore empties the stored list for the parent.
                                if (ciNodeList == null)
                                {
                                }
                                else
                                {
                                    // check
                                    if (ciNodeList.Count < 1)
                                    {
                                        // Jumping past the creation of deviceArray leaves it null,
                                        // so the list is cleared and nothing is added.
                                        goto endDeal;
                                    }

                                    // create new array
                                    deviceArray = new JArray();

                                    // enumerator from
                                    foreach (XmlNode childNode in ciNodeList)
                                    {
                                        // parse from
                                        JToken deviceJToken = DeviceXmlReader.ToView(childNode);

                                        // check
                                        if (deviceJToken != null)
                                        {
                                            // get device
                                            JToken device = DeviceAdapter.GetDevice(deviceJToken);

                                            // check
                                            if (device != null)
                                            {
                                                // add
                                                deviceArray.Add(device);
                                            }
                                        }
                                    }
                                }
                                }
                                catch (Exception exc)
                                {
                                    // error logging
                                    log.Error(exc, "错误：无法解析从站设备列表");

                                    // update
                                    taskInstance.UpdateStatus("Error");
                                    // A parse failure ends the handler with status "Error" and
                                    // skips both the transaction and the final "Stop".
                                    goto label;
                                }
                                // The normal path and the empty-CI path both reach this point.
                                endDeal:
                                // begin
                                SqlSession.BeginTransaction();
                                // Clearing, adding and the controller address update run between
                                // BeginTransaction and Commit, so an exception from any of them
                                // rolls all three back together.
                                try
                                {
                                    // drop all runs in plc
                                    DeviceService.ClearDeviceList(parentId);

                                    // add new runs in plc
                                    if (deviceArray != null && deviceArray.Count > 0)
                                    {
                                        // create add param
                                        JToken addParam = new JObject();
                                        // The add parameter carries only ParentId; each element of
                                        // deviceArray is what DeviceAdapter.GetDevice returned for
                                        // one CI node.
                                        addParam["ParentId"] = parentId;

                                        // add
                                        DeviceService.AddDeviceList(addParam, deviceArray);
                                    }

                                    // update plc
                                    JToken updateParam = new JObject();
                                    updateParam["ParentId"] = parentId;
                                    // The address the reply came from, taken from the source
                                    // token, becomes the controller's stored IPAddress.
                                    updateParam["IPAddress"] = ipAddress;
                                    UpdateIPAddress(updateParam);

                                    // commit
                                    SqlSession.Commit();
                                }
                                catch (Exception exc)
                                {
                                    // rollback
                                    SqlSession.Rollback();

                                    // error logging
                                    log.Error(exc, "错误：无法添加从站设备列表");

                                    // update
                                    taskInstance.UpdateStatus("Error");
                                    // A database failure marks the task "Error" and skips the
                                    // final "Stop".
                                    goto label;
                                }
                            }

                            // update
                            taskInstance.UpdateStatus("Stop");
                        }
                        else
                        {
                            // next
                            Next(task);
                        }
                    }
                    else
                    {
                        // error logging
                        log.Error("从站设备列表获取失败: 错误码: Code: " + fileData.Code.ToString());

                        // 多语言翻译
                        string ErrorMessageText = LanguageHelper.Translate("${P700.MessageType.Error}");
                        // Both texts are translated on the receive thread before the message box
                        // is queued.
                        string GetIOErrorText = LanguageHelper.Translate("${P700.Remote.Slave.GetSlaveDeviceError}");

                        // main ui invoker
                        GUIStack.RootGUI.BeginInvoke((MethodInvoker)delegate ()
                        {
                            // BeginInvoke queues the message box on the root GUI's thread and
                            // returns without waiting, so the status update below does not wait
                            // for the user to close it.
                            MessageBox.Show(form, GetIOErrorText, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        });

                        // update
                        taskInstance.UpdateStatus("Error");
                    }
                // Every drop path meets here and leaves the lock.
                label:;
                }
            }
        end:
            return;
        }


        // add
        private void Restart(Object task)
        {
            // check
            if (task == null)
            {
                // Sends a "begin" request at file_seek 0 with the stored request id and method,
                // and sets buffer.SendTime first so the check worker's 12-second timeout counts
                // from this send. Returns without sending if the task, resource worker, buffer or
                // connector is missing. AddDeviceList uses it for the first request, and
                // OnCheckTask when no frame offset is known.
                goto end;
            }

            // cast
            ITTInstance taskInstance = task as ITTInstance;
            if (taskInstance == null)
            {
                goto end;
            }

            // resource
            ITTResourceWorker resWorker = null;
            taskInstance.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);
            if (resWorker == null)
            {
                goto end;
            }

            // get data buffer
            IFileReceiveBuffer buffer = resWorker.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (buffer == null)
            {
                goto end;
            }

            // connector
            INetworkConnector connector = resWorker.GetResource<INetworkConnector>("NetworkConnector");
            if (connector == null)
            {
                goto end;
            }

            // get RequestId
            string requestId = resWorker.GetResource<String>("RequestId");

            // get RequestMethod
            string requestMethod = resWorker.GetResource<String>("RequestMethod");

            // 产生响应时间
            string responseTime = RemoteTaskConstClass.GenerateTimestamp();

            // update send time
            buffer.SendTime = DateTime.Now;

            // create response
            JToken getJToken = new JObject();
            getJToken["id"] = requestId;
            getJToken["method"] = requestMethod;
            getJToken["cmd"] = "begin";
            // The request starts at offset 0 regardless of any frames already held in the buffer.
            getJToken["file_seek"] = 0;
            getJToken["time"] = responseTime;
            byte[] getBytes = RemoteTaskConstClass.ToByteArray(getJToken);

            // send request
            connector.Send(getBytes);

        end:
            return;
        }


        // add
        private void Next(Object task)
        {
            // check
            if (task == null)
            {
                // Sends a "continue" request at the buffer's current FileSeek with the stored
                // request id and method, and updates SendTime first so the timeout restarts.
                // Returns without sending if the task, resource worker, buffer or connector is
                // missing.
                goto end;
            }

            // cast
            ITTInstance taskInstance = task as ITTInstance;
            if (taskInstance == null)
            {
                goto end;
            }

            // resource
            ITTResourceWorker resWorker = null;
            taskInstance.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);
            if (resWorker == null)
            {
                goto end;
            }

            // get data buffer
            IFileReceiveBuffer buffer = resWorker.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (buffer == null)
            {
                goto end;
            }

            // connector
            INetworkConnector connector = resWorker.GetResource<INetworkConnector>("NetworkConnector");
            if (connector == null)
            {
                goto end;
            }

            // get RequestId
            string requestId = resWorker.GetResource<String>("RequestId");

            // get RequestMethod
            string requestMethod = resWorker.GetResource<String>("RequestMethod");

            // 产生响应时间
            string responseTime = RemoteTaskConstClass.GenerateTimestamp();

            // update
            buffer.SendTime = DateTime.Now;

            // create response
            JToken getJToken = new JObject();
            getJToken["id"] = requestId;
            getJToken["method"] = requestMethod;
            getJToken["cmd"] = "continue";
            // FileSeek.Value throws InvalidOperationException when FileSeek is null; OnCheckTask
            // calls this only after checking it, and OnDataReceived calls it right after AddFrame.
            getJToken["file_seek"] = buffer.FileSeek.Value;
            getJToken["time"] = responseTime;
            byte[] getBytes = RemoteTaskConstClass.ToByteArray(getJToken);

            // send request
            connector.Send(getBytes);

        end:
            return;
        }
    }
}
