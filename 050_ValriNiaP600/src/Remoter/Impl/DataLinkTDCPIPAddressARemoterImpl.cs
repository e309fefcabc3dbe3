/*
 * Changes a device's IP address, subnet mask and gateway by sending DCP frames from a chosen
 * network card to the device's MAC address. UpdateIPAddress reads its settings from a JSON token
 * and builds a task with a UI worker, a timeout checker and a main worker. Under the task's lock
 * it stores the connector and identifiers as task resources, then sends one unicast set request
 * tagged with a fresh transaction id. OnDataReceived takes the replies and accepts only a matching
 * set response, setting the task status from its boolean payload.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
using TorvoLin.P600.DCP;
using NLog;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "DataLinkTDCPIPAddressARemoter", Type = typeof(IDataLinkTDCPIPAddressARemoter))]
    public class DataLinkTDCPIPAddressARemoterImpl : IDataLinkTDCPIPAddressARemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public void UpdateIPAddress(JToken param)
        {
            log.Debug("修改IP地址...");

            do
            {
                if (param == null)
                    break;

                // NetworkCardId and MACAddress are required and end the call before any task is
                // created; the IP address, subnet mask and gateway are not checked here.
                string networkCardId = param.Value<string>("NetworkCardId");
                if (string.IsNullOrEmpty(networkCardId))
                    break;

                string macAddress = param.Value<string>("MACAddress");
                if (string.IsNullOrEmpty(macAddress))
                    break;

                string ipAddress = param.Value<string>("IPAddress");
                string subnetMask = param.Value<string>("SubNetMask");
                string gateway = param.Value<string>("Gateway");

                ITTInstance instance = new TTInstanceImpl();

                ITTUIWorker uiWorker = new TTUIWorkerImpl();
                uiWorker.OnCreateUI = () => new TDCPIPAddressTaskPage();
                instance.AddObject(uiWorker);

                // The checker is added disabled with a Total of 10. The TTCheckHelper.UpdateEnable
                // call after the send block enables it, and that call runs whether or not a frame
                // was actually sent.
                ITTTimeoutChecker timeoutChecker = new TTTimeoutCheckerImpl();
                timeoutChecker.Enable = false;
                timeoutChecker.IsError = true;
                timeoutChecker.BackWait = false;
                timeoutChecker.Total = 10;

                instance.AddObject(timeoutChecker);

                ITTMainWorker mainWorker = new TTMainWorkerImpl();
                instance.AddObject(mainWorker);

                instance.Run();

                // The lock is looked up after Run; without one the task is shut down and no frame
                // is built.
                object taskLock = TTLockHelper.GetTaskLock(instance);
                if (taskLock == null)
                {
                    instance.Shutdown();
                    break;
                }

                lock (taskLock)
                {
                    do
                    {
                        // 资源
                        ITTResourceWorker resourceWorker = null;
                        // The resource worker is fetched from the running task by name; if it is
                        // absent nothing is sent, but the timeout checker is still enabled
                        // afterwards.
                        instance.TryGetObject("ResourceWorker", out resourceWorker);
                        if (resourceWorker == null)
                            break;

                        // NetworkCardId must be set before GetMACAddress so the sender address
                        // comes from the chosen card; the callback and Task are assigned before
                        // Startup and Send, ahead of any reply.
                        ITDCPNetworkConnector connector = new TDCPNetworkConnectorImpl();
                        connector.NetworkCardId = networkCardId;
                        string sourceMACAddress = connector.GetMACAddress();

                        connector.OnDataReceived = this.OnDataReceived;

                        connector.Task = instance;

                        // These are the resources OnDataReceived reads back under the same task
                        // lock: the connector, the card id, the target MAC address and the
                        // transaction id.
                        resourceWorker.AddResource("NetworkConnector", connector);

                        resourceWorker.AddResource("NetworkCardId", new TTManagedResourceImpl<string>(networkCardId));
                        resourceWorker.AddResource("MACAddress", new TTManagedResourceImpl<string>(macAddress));

                        // The generated XID is both stored as RequestId and written into the frame
                        // header, so a response is matched to this request only if it carries the
                        // same id.
                        int requestId = DCPXID.DCPType.GenerateXID();
                        resourceWorker.AddResource("RequestId", new TTManagedResourceImpl<int>(requestId));

                        DCPFrame frame = new DCPFrame();

                        // The frame goes from the card's own MAC address to the target device as a
                        // unicast SetRequest.
                        frame.Sender.SetValue(sourceMACAddress);
                        frame.Receiver.SetValue(macAddress);

                        frame.Data.Header.FrameType = DCPFrameType.Unicast.CreateValue() as DCPFrameType._DCPValue;
                        frame.Data.Header.FrameMark = DCPFrameMark.SetRequest.CreateValue() as DCPFrameMark._DCPValue;
                        frame.Data.Header.XID = DCPXID.DCPType.CreateValue(requestId) as DCPXID._DCPValue;

                        DCPDataBlock._DCPValue block = new DCPDataBlock._DCPValue();
                        
                        // The data block selects the Network option with the IP child option and
                        // carries the address, subnet mask and gateway, each as a DCPIPAddress
                        // value.
                        block.Header = new DCPDataHeader._DCPValue();
                        block.Header.Option = DCPDataOption.Network.CreateValue() as DCPDataOption._DCPValue;
                        block.Header.ChildOption = DCPNetwork.IP.CreateValue();

                        DCPIP._DCPValue value = new DCPIP._DCPValue();

                        DCPIPAddress._DCPValue value1 = new DCPIPAddress._DCPValue();
                        value1.SetValue(ipAddress);
                        value.IPAddress = value1;

                        DCPIPAddress._DCPValue value2 = new DCPIPAddress._DCPValue();
                        value2.SetValue(subnetMask);
                        value.Subnet = value2;

                        DCPIPAddress._DCPValue value3 = new DCPIPAddress._DCPValue();
                        value3.SetValue(gateway);
                        value.Gateway = value3;

                        block.Data = value;

                        // Lengths are filled from the inside out. The IP value's length goes into
                        // the block header, then the finished block's length into the frame
                        // header, so each length is read only after everything it covers is set.
                        DCPLength._DCPValue lengthValue = new DCPLength._DCPValue();
                        lengthValue.DCPLength = value.Length;
                        block.Header.DCPLength = lengthValue;

                        frame.Data.Data = block;

                        frame.Data.Header.DCPLength.DCPLength = block.Length;

                        byte[] data = frame.Bytes;

                        // The connector is started before the serialized frame is sent; no reply
                        // is read here, since responses arrive through OnDataReceived.
                        connector.Startup();
                        connector.Send(data);
                    } while (false);

                    TTCheckHelper.UpdateEnable(instance, true);
                }
            } while (false);

            log.Debug("IP地址修改完成");
        }

        /// <summary>
        /// Handles frames received by the connector. Each failed check returns silently, so frames
        /// that are empty, not a unicast SetResponse, not for the Network/IP option, or not
        /// carrying a boolean payload are ignored.
        /// </summary>
        private void OnDataReceived(object task, object source, byte[] data)
        {
            if (data == null)
                return;

            if (data.Length < 1)
                return;

            // The raw bytes are parsed from offset 0 into a protocol frame whose receiver, sender,
            // header and data block are then checked one by one.
            DCPProtocolFrame._DCPValue frame = new DCPProtocolFrame._DCPValue();
            frame.CopyFrom(data, 0);

            DCPAddress._DCPValue receiver = frame.Receiver;
            if (receiver == null)
                return;

            string receiverAddress = null;
            receiver.GetValue(out receiverAddress);
            if (string.IsNullOrEmpty(receiverAddress))
                return;

            DCPAddress._DCPValue sender = frame.Sender;
            if (sender == null)
                return;

            string senderAddress = null;
            sender.GetValue(out senderAddress);
            if (string.IsNullOrEmpty(senderAddress))
                return;

            DCPDataFrame._DCPValue dataFrame = frame.Data;
            if (dataFrame == null)
                return;

            DCPFrameHeader._DCPValue dataHeader = dataFrame.Header;
            if (dataHeader == null)
                return;

            DCPFrameType._DCPValue frameType = dataHeader.FrameType;
            if (frameType == null || frameType != DCPFrameType.Unicast)
                return;

            DCPFrameMark._DCPValue frameMark = dataHeader.FrameMark;
            if (frameMark == null || frameMark != DCPFrameMark.SetResponse)
                return;

            DCPXID._DCPValue xid = dataHeader.XID;
            if (xid == null)
                return;

            int responseId = 0;
            xid.GetValue(out responseId);

            DCPDataBlock._DCPValue block = dataFrame.Data;
            if (block == null)
                return;

            DCPDataHeader._DCPValue blockHeader = block.Header;
            if (blockHeader == null)
                return;

            DCPDataOption._DCPValue option = blockHeader.Option;
            if (option == null || option != DCPDataOption.Network)
                return;

            DCPValue childOption = blockHeader.ChildOption as DCPValue;
            if (childOption == null || childOption != DCPNetwork.IP)
                return;

            DCPLength._DCPValue lengthValue = blockHeader.DCPLength;
            if (lengthValue == null)
                return;

            int length = lengthValue.DCPLength;
            if (length < 1)
                return;

            DCPBoolean._DCPValue value = block.Data as DCPBoolean._DCPValue;
            if (value == null)
                return;

            bool rtesponse = value.DCPValue;

            // source must be a JToken carrying NetworkCardId and MACAddress, and the frame's
            // receiver must equal that MACAddress.
            JToken sourceParam = source as JToken;
            if (sourceParam == null)
                return;

            string networkCardId = sourceParam.Value<string>("NetworkCardId");
            if (string.IsNullOrEmpty(networkCardId))
                return;

            string macAddress = sourceParam.Value<string>("MACAddress");
            if (string.IsNullOrEmpty(macAddress))
                return;

            ITTInstance currentInstance = task as ITTInstance;
            if (currentInstance == null)
                return;

            object taskLock = TTLockHelper.GetTaskLock(currentInstance);
            if (taskLock == null)
                return;

            if (receiverAddress != macAddress)
                return;

            lock (taskLock)
            {
                do
                {
                    // Under the task lock the stored resources are read back; a RequestId below 1,
                    // or a missing card id or MAC address, drops the frame.
                    int requestId = TTResourceHelper.GetResource<int>(currentInstance, "RequestId");
                    if (requestId < 1)
                        break;

                    string sourceNetworkCardId = TTResourceHelper.GetResource<string>(currentInstance, "NetworkCardId");
                    if (string.IsNullOrEmpty(sourceNetworkCardId))
                        break;

                    string sourceMACAddress = TTResourceHelper.GetResource<string>(currentInstance, "MACAddress");
                    if (string.IsNullOrEmpty(sourceMACAddress))
                        break;

                    // The sender must be the device the request was sent to, and the XID must
                    // match; for example, a SetResponse from that device with an older XID is
                    // ignored and the status is left unchanged.
                    if (senderAddress != sourceMACAddress)
                        break;

                    if (responseId != requestId)
                        break;

                    // The boolean payload decides the status: true gives "Succeed", false gives
                    // "Failed".
                    if (rtesponse)
                        currentInstance.UpdateStatus("Succeed");
                    else
                        currentInstance.UpdateStatus("Failed");
                } while (false);
            }
        }
    }
}
