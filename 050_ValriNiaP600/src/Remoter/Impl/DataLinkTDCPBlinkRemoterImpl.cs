/*
 * Makes a device identified by its MAC address blink by sending a DCP Set request over a chosen
 * network card, then watches for the matching Set response. Blink builds a task with a UI worker
 * showing BlinkTaskPage, a timeout checker created disabled, and a main worker, and runs it. Under
 * the task lock it registers the connector, the card id, the MAC address and a generated request
 * id as resources of the task's resource worker. It then assembles a unicast SetRequest frame
 * carrying a Control/Blink block, starts the connector and sends the bytes. OnDataReceived is the
 * connector's receive callback: it parses each incoming frame, keeps only unicast Control/Blink
 * SetResponses from the target MAC whose XID matches the stored request id, and marks the task
 * Failed when the reported status is false.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Net.NetworkInformation;
using TorvoLin.Common.TATK;
using TorvoLin.P600.DCP;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Registered as an app service under the IDataLinkTDCPBlinkRemoter name and interface.
    /// </summary>
    [AppService(Name = "DataLinkTDCPBlinkRemoter",
        Type = typeof(IDataLinkTDCPBlinkRemoter))]
    public class DataLinkTDCPBlinkRemoterImpl :
        IDataLinkTDCPBlinkRemoter
    {
        private static Logger log =
            LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Needs param to hold NetworkCardId and MACAddress; if either is missing or empty, the
        /// call only logs and creates no task.
        /// </summary>
        public void Blink(JToken param)
        {
            log.Debug("设备闪烁...");

            if (param != null)
            {
                string networkCardId = param.Value<string>("NetworkCardId");
                if (!string.IsNullOrEmpty(networkCardId))
                {
                    string macAddress = param.Value<string>("MACAddress");
                    if (!string.IsNullOrEmpty(macAddress))
                    {
                        ITTInstance task = new TTInstanceImpl();
                        #region 用户界面工人

                        ITTUIWorker uiWorker = new TTUIWorkerImpl();
                        uiWorker.OnCreateUI = () => new BlinkTaskPage();
                        task.AddObject(uiWorker);

                        #endregion

                        #region 超时检查器

                        ITTTimeoutChecker timeoutChecker =
                            new TTTimeoutCheckerImpl();
                        // The checker starts disabled with Total 3 and is switched on through
                        // TTCheckHelper.UpdateEnable after the send section finishes.
                        timeoutChecker.Enable = false;
                        timeoutChecker.IsError = false;
                        timeoutChecker.BackWait = false;
                        timeoutChecker.Total =
                            3;
                        task.AddObject(timeoutChecker);

                        #endregion

                        #region 主工人

                        ITTMainWorker mainWorker =
                            new TTMainWorkerImpl();
                        task.AddObject(mainWorker);

                        #endregion

                        task.Run();

                        object taskLock =
                            TTLockHelper.GetTaskLock(task);
                        // Without a lock object the method returns without sending and without
                        // shutting the task down.
                        if (taskLock == null)
                            goto end;

                        lock (taskLock)
                        {
                            #region 协议工人

                            ITTResourceWorker resourceWorker =
                                null;
                            // The resource worker is looked up by name from the task rather than
                            // created here; if the task has none, nothing is sent, but the checker
                            // is still enabled.
                            task.TryGetObject("ResourceWorker",
                                out resourceWorker);
                            if (resourceWorker == null)
                                goto lockEnd;

                            ITDCPNetworkConnector networkConnector =
                                new TDCPNetworkConnectorImpl();
                            networkConnector.NetworkCardId = networkCardId;
                            // The connector's own MAC address on the chosen card becomes the
                            // Sender of the request frame.
                            string sourceMacAddress = networkConnector.GetMACAddress();
                            // Responses arrive through OnDataReceived, which reads its first
                            // argument as this task.
                            networkConnector.OnDataReceived = OnDataReceived;
                            networkConnector.Task = task;

                            // OnDataReceived reads these resources back under the same lock to
                            // match a response to this request.
                            resourceWorker.AddResource(
                                "NetworkConnector",
                                networkConnector);
                            resourceWorker.AddResource(
                                "NetworkCardId",
                                new TTManagedResourceImpl<string>(networkCardId));
                            resourceWorker.AddResource(
                                "MACAddress",
                                new TTManagedResourceImpl<string>(macAddress));

                            // The generated id goes both into the stored RequestId resource and
                            // into the frame's XID, so a response is accepted only if it echoes
                            // this value.
                            int requestId =
                                DCPXID.DCPType.GenerateXID();
                            resourceWorker.AddResource(
                                "RequestId",
                                new TTManagedResourceImpl<int>(requestId));

                            DCPFrame setDegreeOfRotaryLampControlRequest =
                                new DCPFrame();

                            setDegreeOfRotaryLampControlRequest.Sender
                                .SetValue(sourceMacAddress);
                            setDegreeOfRotaryLampControlRequest.Receiver
                                .SetValue(macAddress);

                            // The header marks the frame as a unicast SetRequest, and
                            // OnDataReceived expects the reply as a unicast SetResponse.
                            setDegreeOfRotaryLampControlRequest.Data
                                .Header.FrameType = DCPFrameType.Unicast.CreateValue()
                                as DCPFrameType._DCPValue;
                            setDegreeOfRotaryLampControlRequest.Data
                                .Header.FrameMark = DCPFrameMark.SetRequest.CreateValue()
                                as DCPFrameMark._DCPValue;
                            setDegreeOfRotaryLampControlRequest.Data
                                .Header.XID = DCPXID.DCPType.CreateValue(requestId)
                                as DCPXID._DCPValue;

                            DCPDataBlock._DCPValue setDegreeOfRotaryLampControlRequestDataBlock =
                                new DCPDataBlock._DCPValue();

                            setDegreeOfRotaryLampControlRequestDataBlock.Header =
                                new DCPDataHeader._DCPValue();
                            // Option Control with child option Blink selects the blink command;
                            // responses must carry the same pair.
                            setDegreeOfRotaryLampControlRequestDataBlock.Header.Option =
                                DCPDataOption.Control.CreateValue()
                                as DCPDataOption._DCPValue;
                            setDegreeOfRotaryLampControlRequestDataBlock.Header.ChildOption =
                                DCPControl.Blink.CreateValue();

                            DCPBlink._DCPValue blink =
                                new DCPBlink._DCPValue();
                            #region On

                            DCPInt16._DCPValue on =
                                new DCPInt16._DCPValue();
                            // On and Off both take 500 and Span takes 10000; these values are
                            // fixed here and are not read from param.
                            on.DCPValue =
                                500;
                            blink.On = on;

                            #endregion

                            #region Off

                            DCPInt16._DCPValue off =
                                new DCPInt16._DCPValue();
                            off.DCPValue =
                                500;
                            blink.Off = off;

                            #endregion

                            #region Span

                            DCPInt32._DCPValue span =
                                new DCPInt32._DCPValue();
                            span.DCPValue =
                                10000;
                            blink.Span = span;

                            #endregion

                            setDegreeOfRotaryLampControlRequestDataBlock.Data
                                = blink;

                            DCPLength._DCPValue requestLength =
                                new DCPLength._DCPValue();
                            // Lengths are filled from the inside out: the block header takes the
                            // length of the blink payload, then the frame header takes the length
                            // of the finished block.
                            requestLength.DCPLength =
                                blink.Length;

                            setDegreeOfRotaryLampControlRequestDataBlock.Header.DCPLength =
                                requestLength;

                            setDegreeOfRotaryLampControlRequest.Data.Data =
                                setDegreeOfRotaryLampControlRequestDataBlock;
                            setDegreeOfRotaryLampControlRequest.Data.Header.DCPLength.DCPLength =
                                setDegreeOfRotaryLampControlRequestDataBlock.Length;


                            // The frame is serialized only after every field and both lengths are
                            // set.
                            byte[] setDegreeOfRotaryLampControlRequestOfBytes =
                                setDegreeOfRotaryLampControlRequest.Bytes;


                            // The connector is started only after OnDataReceived is attached, so a
                            // quick reply already has a handler.
                            networkConnector.Startup();

                            networkConnector.Send(setDegreeOfRotaryLampControlRequestOfBytes);

                            #endregion

                            // Reached both after sending and when the resource worker is missing;
                            // in both cases the task's checks are enabled with UpdateEnable(task,
                            // true).
                            lockEnd:

                            TTCheckHelper.UpdateEnable(task, true);
                        }
                    }
                }
            }
            end:;

            log.Debug("设备闪烁完成");
        }

        /// <summary>
        /// Reads task as an ITTInstance and source as a JToken carrying NetworkCardId and
        /// MACAddress; if a cast, a key or any frame field is missing, the frame is ignored
        /// silently.
        /// </summary>
        private void OnDataReceived(object task, object source, byte[] data)
        {
            if (data == null)
                return;

            if (data.Length < 1)
                return;

            DCPProtocolFrame._DCPValue receiveFrame =
                new DCPProtocolFrame._DCPValue();
            // Parses the raw bytes from offset 0 into a protocol frame before any field is
            // checked.
            receiveFrame.CopyFrom(data, 0);

            DCPAddress._DCPValue receiver =
                receiveFrame.Receiver;
            if (receiver == null)
                return;

            string receiverValue =
                null;
            receiver.GetValue(out receiverValue);
            if (string.IsNullOrEmpty(receiverValue))
                return;

            DCPAddress._DCPValue sender =
                receiveFrame.Sender;
            if (sender == null)
                return;

            string senderValue =
                null;
            sender.GetValue(out senderValue);
            if (string.IsNullOrEmpty(senderValue))
                return;

            DCPDataFrame._DCPValue receiveFrameData =
                receiveFrame.Data;
            if (receiveFrameData == null)
                return;

            DCPFrameHeader._DCPValue setResponseFrameHeader =
                receiveFrameData.Header;
            if (setResponseFrameHeader == null)
                return;

            DCPFrameType._DCPValue setResponseFrameType =
                setResponseFrameHeader.FrameType;
            if (setResponseFrameType == null)
                return;

            // Only unicast frames marked SetResponse go on; they are compared against the shared
            // DCPFrameType.Unicast and DCPFrameMark.SetResponse values.
            if (setResponseFrameType != DCPFrameType.Unicast)
                return;

            DCPFrameMark._DCPValue setResponseFrameMark =
                setResponseFrameHeader.FrameMark;
            if (setResponseFrameMark == null)
                return;

            if (setResponseFrameMark != DCPFrameMark.SetResponse)
                return;

            DCPXID._DCPValue setResponseODCPXID =
                setResponseFrameHeader.XID;
            if (setResponseODCPXID == null)
                return;

            int requestId =
                0;
            // The XID is read now and compared with the stored RequestId later, under the lock.
            setResponseODCPXID.GetValue(out requestId);

            DCPDataBlock._DCPValue setResponseFrameDataBlock =
                receiveFrameData.Data;
            if (setResponseFrameDataBlock == null)
                return;

            DCPDataHeader._DCPValue setResponseFrameDataHeader =
                setResponseFrameDataBlock.Header;
            if (setResponseFrameDataHeader == null)
                return;

            DCPDataOption._DCPValue setResponseFrameDataOption =
                setResponseFrameDataHeader.Option;
            if (setResponseFrameDataOption == null)
                return;

            // The option and child option must be Control and Blink, matching what Blink sent.
            if (setResponseFrameDataOption != DCPDataOption.Control)
                return;

            DCPValue setResponseFrameDataChildOption =
                setResponseFrameDataHeader.ChildOption
                    as DCPValue;
            if (setResponseFrameDataChildOption == null)
                return;

            if (setResponseFrameDataChildOption != DCPControl.Blink)
                return;

            DCPLength._DCPValue setResponseFrameDataLength =
                setResponseFrameDataHeader.DCPLength;
            if (setResponseFrameDataLength == null)
                return;

            int setResponseFrameDataLength2 =
                setResponseFrameDataLength.DCPLength;
            if (setResponseFrameDataLength2 < 1)
                return;

            // The response payload must be a DCPBoolean; its value is the blink result reported by
            // the device.
            DCPBoolean._DCPValue setResponseFrameDataValue =
                setResponseFrameDataBlock.Data
                    as DCPBoolean._DCPValue;
            if (setResponseFrameDataValue == null)
                return;

            bool status =
                setResponseFrameDataValue.DCPValue;

            #region 任务

            JToken paramJToken =
                source as JToken;
            if (paramJToken == null)
                return;

            string networkCardId = paramJToken.Value<string>("NetworkCardId");
            if (string.IsNullOrEmpty(networkCardId))
                return;

            string macAddress = paramJToken.Value<string>("MACAddress");
            if (string.IsNullOrEmpty(macAddress))
                return;

            ITTInstance task2 = task as ITTInstance;
            if (task2 == null)
                return;

            object taskLock =
                TTLockHelper.GetTaskLock(task2);
            if (taskLock == null)
                return;

            #endregion

            // Frames whose sender is not the MAC from source are dropped before the lock is taken.
            if (senderValue != macAddress)
                return;

            lock (taskLock)
            {
                #region 检查请求ID

                // A stored id below 1 is treated as no pending request, and the frame is ignored.
                int requestId2 =
                    TTResourceHelper.GetResource<int>(task2, "RequestId");
                if (requestId2 < 1)
                    goto lockEnd;

                string networkCardId2 =
                    TTResourceHelper.GetResource<string>(task2, "NetworkCardId");
                if (string.IsNullOrEmpty(networkCardId2))
                    goto lockEnd;

                string macAddress2 =
                    TTResourceHelper.GetResource<string>(task2, "MACAddress");
                if (string.IsNullOrEmpty(macAddress2))
                    goto lockEnd;

                // Both the MAC from source and the XID from the frame must match the values Blink
                // stored for this task.
                if (macAddress != macAddress2)
                    goto lockEnd;

                if (requestId != requestId2)
                    goto lockEnd;

                #endregion

                #region 失败

                // Only a false status changes the task, setting it to Failed; a true status leaves
                // the task's status as it is.
                if (!status)
                {
                    task2.UpdateStatus("Failed");
                    goto lockEnd;
                }

                #endregion
            }
            lockEnd:;
        }
    }
}
