/*
 * Synchronizes time on devices reached through a network card, using DCP frames rather than SNMP.
 * Startup builds and runs a TATK task and stores the card id, a generated request id and a network
 * connector as task resources. It then sends a SetRequest frame carrying the current time and arms
 * a timeout checker. Replies arrive in OnDataReceived, which reads the same resources under the
 * task lock. It drops any frame that does not match the card, the local MAC, the request id and
 * the expected response shape. Dispose shuts down the task held in the Task property.
 */
using Mimevan.Tools.Config.Local;
using TorvoLin.Common.TATK;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using NLog;
using Newtonsoft.Json.Linq;
using TorvoLin.P600.DCP;

namespace ValriNia.P600.Remoter.Impl
{
    [AppConfig(Name = "NTPRemoter", Type = typeof(ITNTPRemoter))]
    public class TNTPRemoterImpl : ITNTPRemoter, ITTSingleton, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region ITTSingleton
        /// <summary>
        /// Backing field for the ITTSingleton Task property. Dispose reads it and acts only when it
        /// holds an ITTInstance.
        /// </summary>
        private object __Task;
        public object Task
        { 
            get { return this.__Task; } 
            set { this.__Task = value; } 
        }
        #endregion

        #region ITNTPRemoter
        public void Startup(string param)
        {
            log.Debug("开始时间同步...");

            // An empty card id returns before any task is created.
            if (string.IsNullOrEmpty(param))
            {
                return;
            }

            ITTInstance tInstance = new TTInstanceImpl();

            #region Task Initialize
            // Created disabled and enabled only after the request is sent, so its Total of 5
            // starts counting from the send rather than from task setup.
            ITTTimeoutChecker timeoutChecker = new TTTimeoutCheckerImpl();
            timeoutChecker.Enable = false;
            timeoutChecker.IsError = false;
            timeoutChecker.BackWait = false;
            timeoutChecker.Total = 5;
            tInstance.AddObject(timeoutChecker);

            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            tInstance.AddObject(mainWorker);

            // Registers this object with the task through the singleton worker before Run.
            ITTSingletonWorker singletonWorker = new TTSingletonWorkerImpl();
            singletonWorker.Singleton = this;
            tInstance.AddObject(singletonWorker);
            #endregion

            tInstance.Run();

            object oTaskLock = TTLockHelper.GetTaskLock(tInstance);
            if (oTaskLock == null)
            {
                // Without a lock object the task is shut down and nothing is sent.
                tInstance.Shutdown();
                return;
            }

            lock (oTaskLock)
            {
                ITTResourceWorker resourceWorker = null;
                // The resource worker is looked up by the name "ResourceWorker". If it is absent,
                // Startup returns without sending anything.
                tInstance.TryGetObject<ITTResourceWorker>("ResourceWorker", out resourceWorker);
                if (resourceWorker == null)
                {
                    return;
                }

                // The generated id travels in the frame's XID and is stored as a resource, so
                // OnDataReceived can match the reply to this request.
                int requestId = DCPXID.DCPType.GenerateXID();

                ITDCPNetworkConnector connector = new TDCPNetworkConnectorImpl();
                connector.NetworkCardId = param;
                connector.Task = tInstance;
                connector.OnDataReceived = OnDataReceived;

                // The local MAC is read from the connector before Startup and becomes the frame's
                // sender. Replies must be addressed back to this MAC.
                string mac = connector.GetMACAddress();

                // These resources are what OnDataReceived reads back by the same names, so they
                // are registered before the connector starts delivering data.
                resourceWorker.AddResource<string>("NetworkCardId", new TTManagedResourceImpl<string>(param));
                resourceWorker.AddResource<int>("RequestId", new TTManagedResourceImpl<int>(requestId));
                resourceWorker.AddResource<ITDCPNetworkConnector>("NetworkConnector", connector);

                connector.Startup();

                DCPFrame dcpFrame = new DCPFrame();
                dcpFrame.Sender.SetValue(mac);
                dcpFrame.Receiver.SetValue("01:0E:FC:00:00:00");

                // The header marks the frame as a Broadcast SetRequest tagged with the request id.
                // The reply must come back as a Unicast SetResponse with the same XID.
                dcpFrame.Data.Header.FrameType = DCPFrameType.Broadcast.CreateValue() as DCPFrameType._DCPValue;
                dcpFrame.Data.Header.FrameMark = DCPFrameMark.SetRequest.CreateValue() as DCPFrameMark._DCPValue;
                dcpFrame.Data.Header.XID = DCPXID.DCPType.CreateValue(requestId) as DCPXID._DCPValue;

                DCPDataBlock._DCPValue dataValue = new DCPDataBlock._DCPValue();
                dataValue.Header = new DCPDataHeader._DCPValue();
                dataValue.Header.Option = DCPDataOption.Broadcast.CreateValue() as DCPDataOption._DCPValue;
                dataValue.Header.ChildOption = DCPBroadcast.Time.CreateValue();

                // The payload is a DCPNowTime value, and its length is copied into the data block
                // header.
                DCPNowTime._DCPValue nowTimeValue = new DCPNowTime._DCPValue();
                dataValue.Data = nowTimeValue;

                DCPLength._DCPValue lengthValue = new DCPLength._DCPValue();
                lengthValue.DCPLength = nowTimeValue.Length;
                dataValue.Header.DCPLength = lengthValue;

                dcpFrame.Data.Data = dataValue;

                // Set last, after the data block is attached and its own header length is filled
                // in, so the outer length covers the whole data block.
                dcpFrame.Data.Header.DCPLength.DCPLength = dataValue.Length;

                byte[] dcpBytes = dcpFrame.Bytes;

                connector.Send(dcpBytes);

                // Enabled only after Send, while still inside the lock.
                timeoutChecker.Enable = true;
            }

            log.Debug("时间同步请求已发送");
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            // Nothing happens when Task is null or not an ITTInstance.
            ITTInstance tInstance = __Task as ITTInstance;
            if (tInstance == null)
            {
                return;
            }
            tInstance.Shutdown();
        }
        #endregion

        #region Private API(s)
        /// <summary>
        /// Callback the connector invokes with the task, a JToken source carrying the card id and
        /// MAC address, and the raw received bytes.
        /// </summary>
        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            object oTaskLock = TTLockHelper.GetTaskLock(task);
            if (oTaskLock == null)
            {
                return;
            }
            string netWorkCardId = null;
            int requestId = 0;
            // Only the two resource reads run under the lock; parsing and filtering run outside
            // it.
            lock (oTaskLock)
            {
                netWorkCardId = TTResourceHelper.GetResource<string>(task, "NetworkCardId");
                requestId = TTResourceHelper.GetResource<int>(task, "RequestId");
            }

            JToken jToken = source as JToken;
            if (jToken == null)
            {
                return;
            }
            if (dataBytes == null)
            {
                return;
            }
            if (dataBytes.Length < 1)
            {
                return;
            }

            #region Log
            // Builds a debug line of the bytes in hex without zero padding; for example, bytes
            // 0x0A and 0xFC log as "[a, fc]".
            StringBuilder tempSB = new StringBuilder("[");
            StringBuilder dataSB = new StringBuilder();
            foreach (byte dataByte in dataBytes)
            {
                string dataString = Convert.ToString(dataByte, 16);
                if (dataSB.Length > 0)
                {
                    dataSB.Append(", ");
                }
                dataSB.Append(dataString);
            }
            tempSB.Append(dataSB.ToString());
            tempSB.Append("]");
            log.Debug("接收到的数据: ");
            log.Debug(tempSB.ToString());
            #endregion

            string tCardId = jToken.Value<string>("NetworkCardId");
            string mac = jToken.Value<string>("MACAddress");

            // Frames from another network card are ignored.
            if (netWorkCardId != tCardId)
            {
                return;
            }

            DCPProtocolFrame._DCPValue dcpFrame = new DCPProtocolFrame._DCPValue();
            dcpFrame.CopyFrom(dataBytes, 0);

            DCPAddress._DCPValue sAddressValue = dcpFrame.Sender;
            DCPAddress._DCPValue tAddressValue = dcpFrame.Receiver;
            if (sAddressValue == null)
            {
                return;
            }
            if (tAddressValue == null)
            {
                return;
            }
            string smac = null;
            sAddressValue.GetValue(out smac);
            if (string.IsNullOrEmpty(smac))
            {
                return;
            }
            string tmac = null;
            tAddressValue.GetValue(out tmac);
            // Frames sent from the local MAC are dropped, and the receiver must equal the local
            // MAC, so only frames addressed to this card pass.
            if (smac == mac)
            {
                return;
            }
            if (mac != tmac)
            {
                return;
            }

            DCPDataFrame._DCPValue dataFrame = dcpFrame.Data;
            if (dataFrame == null)
            {
                return;
            }
            DCPFrameHeader._DCPValue headerValue = dataFrame.Header;
            if (headerValue == null)
            {
                return;
            }
            DCPXID._DCPValue xidValue = headerValue.XID;
            if (xidValue == null)
            {
                return;
            }
            int value = 0;
            xidValue.GetValue(out value);
            // An XID that differs from the stored request id belongs to another exchange and is
            // ignored.
            if (requestId != value)
            {
                return;
            }

            DCPFrameType._DCPValue frameType = headerValue.FrameType;
            if (frameType == null)
            {
                return;
            }
            // Only a Unicast SetResponse with the Broadcast option and the Time child option is
            // treated as the answer to the time request.
            if (frameType != DCPFrameType.Unicast)
            {
                return;
            }
            DCPFrameMark._DCPValue frameMark = headerValue.FrameMark;
            if (frameMark == null)
            {
                return;
            }
            if (frameMark != DCPFrameMark.SetResponse)
            {
                return;
            }

            DCPDataBlock._DCPValue dataValue = dataFrame.Data;
            if (dataValue == null)
            {
                return;
            }
            DCPDataHeader._DCPValue dataHeaderValue = dataValue.Header;
            if (dataHeaderValue == null)
            {
                return;
            }
            DCPDataOption._DCPValue dataOptionValue = dataHeaderValue.Option;
            if (dataOptionValue == null)
            {
                return;
            }
            if (dataOptionValue != DCPDataOption.Broadcast)
            {
                return;
            }
            DCPValue broadcast = dataHeaderValue.ChildOption as DCPValue;
            if (broadcast == null)
            {
                return;
            }
            if (broadcast != DCPBroadcast.Time)
            {
                return;
            }

            DCPLength._DCPValue lengthValue = dataHeaderValue.DCPLength;
            if (lengthValue == null)
            {
                return;
            }
            int length = lengthValue.DCPLength;
            // A zero or negative data length means there is no payload to read.
            if (length < 1)
            {
                return;
            }

            // The response payload must be a DCPBoolean. A true value ends the handler with no
            // further action, while a false one is logged as a failure reported by the device,
            // along with its sender MAC.
            DCPBoolean._DCPValue flagValue = dataValue.Data as DCPBoolean._DCPValue;
            if (flagValue == null)
            {
                return;
            }
            if (flagValue.DCPValue == false)
            {
                log.Error("远程设备报告时间同步失败: {Remote: MACAddress: [{0}]}", smac);
                return;
            }
        }
        #endregion
    }
}
