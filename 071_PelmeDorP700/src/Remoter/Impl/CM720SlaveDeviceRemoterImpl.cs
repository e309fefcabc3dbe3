/*
 * Fetches a slave device's configuration from a remote unit over the network in chunks, then
 * parses it as XML and stores it as a new child device under a given parent. AddDevice builds a
 * task from UI, check, cancel, main and singleton workers, registers the connection and request
 * state as named resources, sends a "begin" request, and then waits on an AutoResetEvent handed to
 * the main worker. OnDataReceived handles each reply under the task lock, appending matching
 * frames and asking for the next chunk until the remote sends "end". It then parses, converts and
 * location-checks the data and writes it in one transaction. OnCheckTask resends after 12 seconds
 * without a reply, and OnCancel tells the remote to cancel. All methods share state only through
 * the resource worker's string keys, which must match across them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using PelmeDor.P700.Service;
using TorvoLin;
using TorvoLin.Common.TATK;
using NLog;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace PelmeDor.P700.Remoter.Impl
{
    /// <summary>
    /// Registers the class under the service name and interface type given in the attribute.
    /// </summary>
    [AppService(Names = new string[] { "CM720SlaveDeviceRemoter" }, Types = new Type[] { typeof(ICM720SlaveDeviceRemoter) })]
    public class CM720SlaveDeviceRemoterImpl : ICM720SlaveDeviceRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        // These public fields carry AppResource names and are used in the callbacks below without
        // null checks, so each must be set before AddDevice runs.
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;
        [AppResource("RemoteCM720SingleDeviceXmlReader")]
        public ICM720SingleDeviceXmlReader DeviceXmlReader;
        [AppResource("RemoteCM720SlaveDeviceAdapter")]
        public ICM720SlaveDeviceAdapter DeviceAdapter;
        [AppResource("CM720SlaveDeviceService")]
        public ICM720SlaveDeviceService DeviceService;
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;
        [AppResource("SlaveDeviceRemoterUtils")]
        public ISlaveDeviceRemoterUtils DeviceRemoterUtils;

        public CM720SlaveDeviceRemoterImpl()
        {

        }

        // Reads ParentId, NetworkCardId and IPAddress from param; a missing key yields null and is
        // stored as is. After setup the caller's thread blocks until the main worker's event is
        // signalled.
        public void AddDevice(JToken param)
        {
            string ParentId = param.Value<String>("ParentId");
            string NetworkCardId = param.Value<String>("NetworkCardId");
            string RemoterIP = param.Value<String>("IPAddress");

            // The workers added here are later looked up by the names "UIWorker", "CheckWorker"
            // and "MainWorker". "ResourceWorker" is not added here but is fetched after Run, and
            // without it setup ends in "Error".
            ITTInstance task = new TTInstanceImpl();

            ITTUIWorker ttui = new TTUIWorkerImpl();
            ttui.OnCreateUI = () =>
            {
                return new SlaveDeviceRemoteTaskPage();
            };
            task.AddObject(ttui);

            ITTCheckWorker ttcheck = new TTCheckWorkerImpl();
            ttcheck.Enable = false;
            ttcheck.ErrorMax = 6;
            ttcheck.OnCheck = OnCheckTask;
            task.AddObject(ttcheck);

            ITTCancelWorker ttcancel = new TTCancelWorkerImpl();
            ttcancel.OnCancel = OnCancel;
            task.AddObject(ttcancel);

            ITTMainWorker ttmain = new TTMainWorkerImpl();
            task.AddObject(ttmain);

            ITTSingletonWorker ttsingleton = new TTSingletonWorkerImpl();
            ttsingleton.Singleton = this;
            task.AddObject(ttsingleton);

            task.Run();
            // A null lock shuts the task down and returns at once, before any resource is created
            // or any event is waited on.
            object taskLock = TTLockHelper.GetTaskLock(task);
            if (taskLock == null)
            {
                task.Shutdown();
                return;
            }

            // Points the shared logger proxy at this task's page, which the ShowMessage call in
            // OnDataReceived relies on.
            LoggerGUI.LoggerGUI = ttui.TaskUI as ILoggerGUI;
            AutoResetEvent autoResetEvent = null;
            bool blRet = true;
            lock (taskLock)
            {
                try
                {
                    ITTResourceWorker ttrm = null;
                    task.TryGetObject("ResourceWorker", out ttrm);
                    if (ttrm == null)
                    {
                        return;
                    }

                    // OnDataReceived treats its first argument as the task and source as a JToken
                    // with NetworkCardId and IPAddress; anything else is dropped.
                    INetworkConnector connector = new NetworkConnectorImpl();
                    connector.NetworkCardId = NetworkCardId;
                    connector.RemoteIPAddressString = RemoterIP;
                    connector.OnDataReceived = OnDataReceived;
                    connector.Task = task;
                    ttrm.AddResource("NetworkConnector", connector);

                    // These keys are read back by OnCancel, OnDataReceived, Restart and Next; a
                    // reply is accepted only if its request id and method equal the values stored
                    // here.
                    string strRequestId = RemoteTaskConstClass.GenerateRequestId();
                    string strMethod = "sytavik.event.get.config";
                    TTManagedResourceImpl<String> managedParentId = new TTManagedResourceImpl<String>(ParentId);
                    ttrm.AddResource("ParentId", managedParentId);
                    TTManagedResourceImpl<String> managedNetworkCardId = new TTManagedResourceImpl<String>(NetworkCardId);
                    ttrm.AddResource("NetworkCardId", managedNetworkCardId);
                    TTManagedResourceImpl<String> managedRequestId = new TTManagedResourceImpl<String>(strRequestId);
                    ttrm.AddResource("RequestId", managedRequestId);
                    TTManagedResourceImpl<String> managedRequestMethod = new TTManagedResourceImpl<String>(strMethod);
                    ttrm.AddResource("RequestMethod", managedRequestMethod);

                    // Collects the received frames and holds SendTime, ErrorCount and FileSeek,
                    // which drive both the timeout check and the "continue" requests.
                    IFileReceiveBuffer dataBuffer = new FileReceiveBufferImpl();
                    ttrm.AddResource("DataBuffer", dataBuffer);

                    ttcheck.Enable = true;

                    // The connector is started before the first request is sent through it in
                    // Restart.
                    connector.Startup();

                    // The event is handed to the main worker before Restart sends "begin".
                    autoResetEvent = new AutoResetEvent(false);
                    ttmain.ARE = autoResetEvent;
                    Restart(task);
                    blRet = false;
                }
                finally
                {
                    if (blRet)
                    {
                        task.UpdateStatus("Error");
                    }
                }
            }

            // The task lock has been released by now, so OnDataReceived can take it while this
            // thread waits.
            if (autoResetEvent != null)
            {
                autoResetEvent.WaitOne();
                autoResetEvent.Dispose();
            }
        }

        // Returns true when there is nothing to check, and false once the last request is 12
        // seconds or older. For example, 13 seconds after a send, ErrorCount goes from 0 to 1 and
        // the request is resent. From ErrorCount 6 on it keeps returning false without resending.
        private bool OnCheckTask(object task)
        {
            bool blRet = true;
            if (task == null) return blRet;

            ITTInstance ttinstance = task as ITTInstance;
            if (ttinstance == null) return blRet;

            ITTResourceWorker ttrm = null;
            ttinstance.TryGetObject("ResourceWorker", out ttrm);
            if (ttrm == null)
            {
                return blRet;
            }
            IFileReceiveBuffer dataBuffer = ttrm.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (dataBuffer == null)
            {
                return blRet;
            }
            // No request has been sent yet, so there is no timeout to measure.
            if (!dataBuffer.SendTime.HasValue) return blRet;

            if (dataBuffer.SendTime.HasValue)
            {
                DateTime oldTime = DateTime.Now;
                TimeSpan newTimeSpan = oldTime - dataBuffer.SendTime.Value;
                TimeSpan oldTimeSpan = new TimeSpan(0, 0, 12);
                if (newTimeSpan >= oldTimeSpan)
                {
                    blRet = false;
                    if (dataBuffer.ErrorCount < 6)
                    {
                        dataBuffer.ErrorCount += 1;
                        try
                        {
                            // Without a FileSeek the whole transfer starts again from offset 0;
                            // otherwise the missing chunk is requested from the stored offset.
                            if (!dataBuffer.FileSeek.HasValue)
                            {
                                Restart(task);
                            }
                            else
                            {
                                Next(task);
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "执行任务检查时发生错误");
                        }
                    }
                }
            }
            return blRet;
        }

        // Sends a "cancel" command with the same request id and method as the transfer. It returns
        // true in every case, including when the task, resource worker or connector is missing and
        // nothing is sent.
        private bool OnCancel(object task)
        {
            if (task == null) return true;

            ITTInstance ttinstance = task as ITTInstance;
            if (ttinstance == null) return true;

            ITTResourceWorker ttrm = null;
            ttinstance.TryGetObject("ResourceWorker", out ttrm);
            if (ttrm == null)
            {
                return true;
            }

            INetworkConnector connector = ttrm.GetResource<INetworkConnector>("NetworkConnector");
            if (connector == null)
            {
                return true;
            }
            string strRequestId = ttrm.GetResource<string>("RequestId");
            string strMethod = ttrm.GetResource<string>("RequestMethod");
            string strTimestamp = RemoteTaskConstClass.GenerateTimestamp();
            JToken jtoken = new JObject();
            jtoken["id"] = strRequestId;
            jtoken["method"] = strMethod;
            jtoken["cmd"] = "cancel";
            jtoken["time"] = strTimestamp;

            byte[] requestData = RemoteTaskConstClass.ToByteArray(jtoken);
            connector.Send(requestData);
            return true;
        }

        // Handles one reply: every lookup that fails returns silently. Matching frames are
        // buffered and followed by "continue" until "end". At "end" the assembled XML becomes a
        // device row, and the task status becomes "Stop" or "Error".
        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            if (task == null) return;

            ITTInstance ttinstance = task as ITTInstance;
            if (ttinstance == null) return;

            object taskLock = TTLockHelper.GetTaskLock(ttinstance);
            if (taskLock == null) return;

            ITTMainWorker ttmain = null;
            ttinstance.TryGetObject("MainWorker", out ttmain);
            if (ttmain == null)
            {
                return;
            }

            ITTResourceWorker ttrm = null;
            ttinstance.TryGetObject("ResourceWorker", out ttrm);
            if (ttrm == null)
            {
                return;
            }
            ITTCheckWorker ttcheck = null;
            ttinstance.TryGetObject("CheckWorker", out ttcheck);
            if (ttcheck == null)
            {
                return;
            }
            ITTUIWorker ttui = null;
            ttinstance.TryGetObject("UIWorker", out ttui);
            if (ttui == null)
            {
                return;
            }

            var form = ttui.TaskUI as Form;
            if (form == null)
            {
                return;
            }

            IFileReceiveBuffer dataBuffer = ttrm.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (dataBuffer == null)
            {
                return;
            }

            JToken remote = source as JToken;
            if (remote == null)
            {
                return;
            }

            // Uses the same lock as AddDevice, so a reply cannot be processed until setup,
            // including the first send, has finished.
            lock (taskLock)
            {
                object objRet = null;
                // Data that cannot be read as a FileDataStruct is dropped without any status
                // change, which leaves the timeout check to resend.
                if (!RemoteTaskConstClass.TryGetObject(dataBytes, typeof(FileDataStruct), out objRet))
                {
                    return;
                }
                if (objRet == null)
                {
                    return;
                }
                FileDataStruct dataStruct = (FileDataStruct)objRet;
                if (dataStruct == null)
                {
                    return;
                }

                string strNetworkCardId = ttrm.GetResource<string>("NetworkCardId");
                string strRequestId = ttrm.GetResource<string>("RequestId");
                string strRequestMethod = ttrm.GetResource<string>("RequestMethod");
                string strParentId = ttrm.GetResource<string>("ParentId");
                string strRemoteNetworkCardId = remote.Value<String>("NetworkCardId");
                string strRemoteIP = remote.Value<String>("IPAddress");

                string strRemoteRequestId = dataStruct.RequestId;
                string strRemoteMethod = dataStruct.MethodName;

                // Replies for another network card, method or request id are ignored; SendTime is
                // not refreshed, so a timeout can still trigger a resend.
                if (strRemoteNetworkCardId != strNetworkCardId)
                {
                    return;
                }
                if (strRemoteMethod != strRequestMethod)
                {
                    return;
                }
                if (strRemoteRequestId != strRequestId)
                {
                    return;
                }

                if (dataStruct.Code == 0)
                {
                    // Appends the first BufSize bytes of Buffer at FileSeek; for example, a
                    // 1024-byte Buffer with BufSize 300 adds 300 bytes.
                    dataBuffer.AddFrame(dataStruct.FileSeek, dataStruct.Buffer.Skip(0).Take(dataStruct.BufSize).ToArray());
                    if (dataStruct.Cmd == "end")
                    {
                        // Checking and cancelling are turned off before parsing and the database
                        // write, so no resend or cancel can start during them.
                        ttcheck.Enable = false;
                        TTUIHelper.UpdateCanCancel(ttinstance, false);

                        string strAddSlave = LanguageHelper.Translate("${P700.Remote.Slave.AddingSlaveDevice}");
                        LoggerGUI.ShowMessage(strAddSlave);

                        string strXmlConfigData = dataBuffer.GetDataString();
                        if (String.IsNullOrEmpty(strXmlConfigData))
                        {
                            log.Error("无法获取CM720从站设备配置的字符串");
                        }
                        else
                        {
                            XmlDocument xmldoc = new XmlDocument();
                            try
                            {
                                xmldoc.LoadXml(strXmlConfigData);
                            }
                            catch (Exception ex)
                            {
                                string ErrorMessageText = LanguageHelper.Translate("${P700.MessageType.Error}");
                                // The dialog is posted to the root GUI through BeginInvoke, so
                                // this callback does not wait for the user to close it.
                                GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                                {
                                    MessageBox.Show(form, ex.Message, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                }));
                                ttinstance.UpdateStatus("Error");
                                return;
                            }

                            XmlNode node = xmldoc.DocumentElement;

                            JToken jdevice = null;
                            JToken addDevice = null;
                            try
                            {
                                // ToView turns the XML root into a view and GetDevice turns that
                                // into the row to add; if either returns null nothing is written
                                // and the task still ends with "Stop".
                                jdevice = DeviceXmlReader.ToView(node);
                                if (jdevice != null)
                                {
                                    addDevice = DeviceAdapter.GetDevice(jdevice);
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "错误：无法解析CM720从站设备配置");
                                ttinstance.UpdateStatus("Error");
                                return;
                            }
                            if (jdevice != null)
                            {
                                if (addDevice != null)
                                {
                                    // The IP address reported with the reply overrides whatever
                                    // the configuration data carries.
                                    addDevice["IPAddress"] = strRemoteIP;

                                    string strPositionName = addDevice.Value<String>("PositionName");
                                    // If JudgeLocation returns false the device is skipped, and
                                    // the task still ends with "Stop".
                                    if (DeviceRemoterUtils.JudgeLocation(strParentId, strPositionName, form))
                                    {
                                        // Only ParentId is passed as the request parameter; all
                                        // device fields come from addDevice.
                                        JToken jparam = new JObject();
                                        jparam["ParentId"] = strParentId;

                                        // The device is written in one transaction, so a failure
                                        // in AddDevice rolls back any partial rows. After a
                                        // rollback the task is marked "Error" and the user is
                                        // shown the error.
                                        this.SqlSession.BeginTransaction();

                                        try
                                        {
                                            this.DeviceService.AddDevice(jparam, addDevice);
                                            this.SqlSession.Commit();
                                        }
                                        catch (Exception ex)
                                        {
                                            this.SqlSession.Rollback();
                                            log.Error(ex, "错误：无法添加CM720从站设备");
                                            string ErrorMessageText = LanguageHelper.Translate("${P700.MessageType.Error}");
                                            GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                                            {
                                                MessageBox.Show(form, ex.Message, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                            }));
                                            ttinstance.UpdateStatus("Error");
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                        // Reached after a successful add, and also when the data was empty,
                        // unconvertible or rejected by JudgeLocation.
                        ttinstance.UpdateStatus("Stop");
                    }
                    else
                    {
                        // Asks for the next chunk; Next reads the offset from the buffer updated
                        // by AddFrame just above.
                        Next(task);
                    }
                }
                else
                {
                    // The error code is logged, and the user sees a translated message rather than
                    // the code.
                    log.Error("CM720从站设备获取失败: 错误码: Code: " + dataStruct.Code);

                    string ErrorMessageText = LanguageHelper.Translate("${P700.MessageType.Error}");
                    string GetDeviceErrorText = LanguageHelper.Translate("${P700.Remote.Slave.GetSlaveDeviceError}");
                    GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                    {
                        MessageBox.Show(form, GetDeviceErrorText, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }));

                    ttinstance.UpdateStatus("Error");
                }
            }

        }

        // Sends "begin" at file_seek 0 with the stored request id and method. SendTime is reset so
        // the 12-second timeout counts from this send. The buffer and ErrorCount are left as they
        // are.
        private void Restart(object task)
        {
            if (task == null) return;

            ITTInstance ttinstance = task as ITTInstance;
            if (ttinstance == null) return;

            ITTResourceWorker ttrm = null;
            ttinstance.TryGetObject("ResourceWorker", out ttrm);
            if (ttrm == null)
            {
                return;
            }

            IFileReceiveBuffer dataBuffer = ttrm.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (dataBuffer == null)
            {
                return;
            }

            INetworkConnector connector = ttrm.GetResource<INetworkConnector>("NetworkConnector");
            if (connector == null)
            {
                return;
            }

            string strRequestId = ttrm.GetResource<string>("RequestId");
            string strMethod = ttrm.GetResource<string>("RequestMethod");
            string strTimestamp = RemoteTaskConstClass.GenerateTimestamp();

            dataBuffer.SendTime = DateTime.Now;

            JToken jtoken = new JObject();
            jtoken["id"] = strRequestId;
            jtoken["method"] = strMethod;
            jtoken["cmd"] = "begin";
            jtoken["file_seek"] = 0;
            jtoken["time"] = strTimestamp;

            byte[] requestData = RemoteTaskConstClass.ToByteArray(jtoken);
            connector.Send(requestData);
        }

        // Sends "continue" from the buffer's FileSeek, with SendTime reset as in Restart.
        // FileSeek.Value throws if it has no value. OnCheckTask checks this before calling, and
        // OnDataReceived calls it only after AddFrame.
        private void Next(object task)
        {
            if (task == null) return;

            ITTInstance ttinstance = task as ITTInstance;
            if (ttinstance == null) return;

            ITTResourceWorker ttrm = null;
            ttinstance.TryGetObject("ResourceWorker", out ttrm);
            if (ttrm == null)
            {
                return;
            }

            IFileReceiveBuffer dataBuffer = ttrm.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (dataBuffer == null)
            {
                return;
            }

            INetworkConnector connector = ttrm.GetResource<INetworkConnector>("NetworkConnector");
            if (connector == null)
            {
                return;
            }

            string strRequestId = ttrm.GetResource<string>("RequestId");
            string strMethod = ttrm.GetResource<string>("RequestMethod");
            string strTimestamp = RemoteTaskConstClass.GenerateTimestamp();

            dataBuffer.SendTime = DateTime.Now;

            JToken jtoken = new JObject();
            jtoken["id"] = strRequestId;
            jtoken["method"] = strMethod;
            jtoken["cmd"] = "continue";
            jtoken["file_seek"] = dataBuffer.FileSeek.Value;
            jtoken["time"] = strTimestamp;

            byte[] requestData = RemoteTaskConstClass.ToByteArray(jtoken);
            connector.Send(requestData);
        }
    }
}
