/*
 * Turns one raw received frame into a JSON description of a device that answered a network scan,
 * or into null when the frame is not such an answer. TryParse copies the bytes into a DCP protocol
 * frame, then walks down through the receiver and sender addresses, the data frame, its header
 * with the request id, and the data block. Each of these levels must be present, and the data
 * block must carry the broadcast option with the scan sub-option and a length of at least one.
 * Only then are the scan fields read one by one, each with its own default when absent, and copied
 * into a single JObject. The class keeps no state besides its static logger, so each call stands
 * alone.
 */
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using TorvoLin.P600.DCP;

namespace ValriNia.P600
{
    /// <summary>
    /// 接口设备扫描工厂实现类。
    /// </summary>
    [AppUI(Name = "TDIFactory", Type = typeof(ITDIFactory))]
    public class TDIFactoryImpl : ITDIFactory
    {
        #region 变量

        /// <summary>
        /// Static NLog logger shared by all instances. It writes only the start and end debug lines
        /// of each parse and the error raised when an alias fails to decode.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #endregion

        #region 操作

        /// <summary>
        /// 扫描类型。
        /// </summary>
        public string ScanType
        {
            // Fixed value that TryParse also writes into every record it builds under the ScanType
            // key. It matches the value returned by TDSImpl, TNTPImpl and TSIFactoryImpl.
            get { return "Network"; }
        }

        /// <summary>
        /// 扫描协议。
        /// </summary>
        public string ScanProtocol
        {
            // Fixed protocol tag, copied into each parsed record as ScanProtocol. The other scan
            // classes in this assembly return the same string.
            get { return "TDCP2024"; }
        }

        /// <summary>
        /// 尝试解析数据。
        /// </summary>
        public JToken TryParse(byte[] param)
        {
            // This debug line and the closing one are written for every call, whether or not the
            // buffer turns out to hold a scan answer.
            log.Debug("尝试解析数据...");

            // Stays null unless every check below succeeds. A missing or mismatching level
            // anywhere in the frame therefore yields null instead of a partly filled object.
            JToken deviceJToken = null;
            // A null or zero-length buffer skips all parsing. The method then only writes its two
            // debug lines and returns null.
            if (param != null)
            {
                if (param.Length >= 1)
                {
                    //尝试解析数据帧。
                    DCPProtocolFrame._DCPValue dcpProtocolFrame = new DCPProtocolFrame._DCPValue();
                    // Fills the frame value from the buffer starting at offset 0. Every part read
                    // afterwards comes from this one frame object and is tested for null before it
                    // is used.
                    dcpProtocolFrame.CopyFrom(param, 0);

                    // Both the receiver and sender addresses must be present and must give a
                    // non-empty string. They are stored unchanged as Receiver and Sender in the
                    // result.
                    DCPAddress._DCPValue receiverAddress = dcpProtocolFrame.Receiver;
                    if (receiverAddress != null)
                    {
                        string receiverMac = null;
                        // GetValue fills receiverMac through its out parameter. A null or empty
                        // result ends parsing here, before the sender is even looked at.
                        receiverAddress.GetValue(out receiverMac);
                        if (!String.IsNullOrEmpty(receiverMac))
                        {
                            DCPAddress._DCPValue senderAddress = dcpProtocolFrame.Sender;
                            if (senderAddress != null)
                            {
                                string senderMac = null;
                                senderAddress.GetValue(out senderMac);
                                if (!String.IsNullOrEmpty(senderMac))
                                {
                                    // The data frame supplies two things needed later: the header
                                    // that holds the request id, and the data block that holds the
                                    // option and the scan payload.
                                    DCPDataFrame._DCPValue dcpDataFrame = dcpProtocolFrame.Data;
                                    if (dcpDataFrame != null)
                                    {
                                        DCPFrameHeader._DCPValue dcpFrameHeader = dcpDataFrame.Header;
                                        if (dcpFrameHeader != null)
                                        {
                                            // The request id is only checked for presence, not for
                                            // any range or value. Its integer is copied into
                                            // RequestId of the result.
                                            DCPXID._DCPValue requestId = dcpFrameHeader.XID;
                                            if (requestId != null)
                                            {
                                                int requestIdValue = 0;
                                                requestId.GetValue(out requestIdValue);

                                                // The data block is checked only after the request
                                                // id has been read. If the block is missing the
                                                // result is still null, so a request id is never
                                                // reported on its own.
                                                DCPDataBlock._DCPValue dcpDataBlock = dcpDataFrame.Data;
                                                if (dcpDataBlock != null)
                                                {
                                                    DCPDataHeader._DCPValue dcpDataBlockHeader = dcpDataBlock.Header;
                                                    if (dcpDataBlockHeader != null)
                                                    {
                                                        // The option must equal DCPDataOption.Broadcast, and
                                                        // its child option must equal DCPBroadcast.Scan. A
                                                        // frame carrying any other operation falls through
                                                        // every branch and gives null.
                                                        DCPDataOption._DCPValue option = dcpDataBlockHeader.Option;
                                                        if (option != null)
                                                        {
                                                            //检查操作码。
                                                            if (option == DCPDataOption.Broadcast)
                                                            {
                                                                // ChildOption is cast with as. A child option of a
                                                                // different type becomes null here and ends parsing
                                                                // the same way a missing one does.
                                                                DCPValue broadcast = dcpDataBlockHeader.ChildOption as DCPValue;
                                                                if (broadcast != null)
                                                                {
                                                                    if (broadcast == DCPBroadcast.Scan)
                                                                    {
                                                                        // The length holder must exist before its numeric
                                                                        // value can be compared.
                                                                        DCPLength._DCPValue dcpDataBlockLength = dcpDataBlockHeader.DCPLength;
                                                                        if (dcpDataBlockLength != null)
                                                                        {
                                                                            // The declared block length must be at least 1. A
                                                                            // block whose length field is 0 is treated as
                                                                            // carrying no scan data, even if a payload object is
                                                                            // present.
                                                                            int dcpDataBlockLengthValue = dcpDataBlockLength.DCPLength;
                                                                            if (dcpDataBlockLengthValue >= 1)
                                                                            {
                                                                                // The payload must be a scan value. From here on no
                                                                                // field is mandatory: a sub-block that is missing,
                                                                                // or that holds data of another type, just leaves
                                                                                // its local at the default assigned right before it.
                                                                                DCPScan._DCPValue dcpScan = dcpDataBlock.Data as DCPScan._DCPValue;
                                                                                if (dcpScan != null)
                                                                                {
                                                                                    //解析设备名称。
                                                                                    string deviceName = null;
                                                                                    DCPDataBlock._DCPValue deviceNameDataBlock = dcpScan.NetworkName;
                                                                                    if (deviceNameDataBlock != null)
                                                                                    {
                                                                                        DCPString._DCPValue deviceNameData = deviceNameDataBlock.Data as DCPString._DCPValue;
                                                                                        if (deviceNameData != null)
                                                                                        {
                                                                                            deviceName = deviceNameData.String;
                                                                                        }
                                                                                    }

                                                                                    //解析物理地址。
                                                                                    string deviceMac = null;
                                                                                    DCPDataBlock._DCPValue macDataBlock = dcpScan.MAC;
                                                                                    if (macDataBlock != null)
                                                                                    {
                                                                                        DCPAddress._DCPValue macData = macDataBlock.Data as DCPAddress._DCPValue;
                                                                                        if (macData != null)
                                                                                        {
                                                                                            // The MAC is read through the same address accessor
                                                                                            // used for the frame's sender and receiver, so it
                                                                                            // comes out in the same string form.
                                                                                            macData.GetValue(out deviceMac);
                                                                                        }
                                                                                    }

                                                                                    //解析网络参数。
                                                                                    string ipAddress = null;
                                                                                    string gatewayAddress = null;
                                                                                    string subNetMask = null;
                                                                                    // All three network fields come from one IP block.
                                                                                    // If that block is missing, all three stay null.
                                                                                    // Inside it, the address, gateway and subnet mask
                                                                                    // are read independently, so one can be null while
                                                                                    // the others are set.
                                                                                    DCPDataBlock._DCPValue ipDataBlock = dcpScan.IP;
                                                                                    if (ipDataBlock != null)
                                                                                    {
                                                                                        DCPIP._DCPValue ipData = ipDataBlock.Data as DCPIP._DCPValue;
                                                                                        if (ipData != null)
                                                                                        {
                                                                                            DCPIPAddress._DCPValue deviceIpAddress = ipData.IPAddress;
                                                                                            if (deviceIpAddress != null)
                                                                                            {
                                                                                                deviceIpAddress.GetValue(out ipAddress);
                                                                                            }

                                                                                            DCPIPAddress._DCPValue gateway = ipData.Gateway;
                                                                                            if (gateway != null)
                                                                                            {
                                                                                                gateway.GetValue(out gatewayAddress);
                                                                                            }

                                                                                            DCPIPAddress._DCPValue subnet = ipData.Subnet;
                                                                                            if (subnet != null)
                                                                                            {
                                                                                                subnet.GetValue(out subNetMask);
                                                                                            }
                                                                                        }
                                                                                    }

                                                                                    //解析设备类型。
                                                                                    string deviceType = null;
                                                                                    // The device type is read as a string block and then
                                                                                    // has one trailing line feed trimmed, as shown
                                                                                    // below.
                                                                                    DCPDataBlock._DCPValue deviceTypeDataBlock = dcpScan.DeviceType;
                                                                                    if (deviceTypeDataBlock != null)
                                                                                    {
                                                                                        DCPString._DCPValue deviceTypeData = deviceTypeDataBlock.Data as DCPString._DCPValue;
                                                                                        if (deviceTypeData != null)
                                                                                        {
                                                                                            deviceType = deviceTypeData.String;
                                                                                            if (!String.IsNullOrEmpty(deviceType))
                                                                                            {
                                                                                                // Only a single trailing line feed is removed:
                                                                                                // "ABC\n" becomes "ABC", "ABC\n\n" becomes "ABC\n",
                                                                                                // and "ABC\r\n" keeps its carriage return as
                                                                                                // "ABC\r". The software and hardware versions are
                                                                                                // trimmed the same way; the alias and serial number
                                                                                                // are not.
                                                                                                if (deviceType.EndsWith("\n"))
                                                                                                {
                                                                                                    deviceType = deviceType.Substring(0, deviceType.Length - 1);
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }

                                                                                    //解析设备昵称。
                                                                                    string alias = null;
                                                                                    // The value stored under the JSON Name key comes
                                                                                    // from this DeviceName block.
                                                                                    DCPDataBlock._DCPValue deviceAliasDataBlock = dcpScan.DeviceName;
                                                                                    if (deviceAliasDataBlock != null)
                                                                                    {
                                                                                        DCPString._DCPValue deviceAliasData = deviceAliasDataBlock.Data as DCPString._DCPValue;
                                                                                        if (deviceAliasData != null)
                                                                                        {
                                                                                            string deviceAlias = deviceAliasData.String;
                                                                                            // alias starts out as the raw string. It keeps that
                                                                                            // value when it lacks the Punycode prefix or when
                                                                                            // decoding fails.
                                                                                            alias = deviceAlias;
                                                                                            if (!String.IsNullOrEmpty(deviceAlias))
                                                                                            {
                                                                                                // Only aliases that begin with the IDNA ACE prefix
                                                                                                // xn-- are passed to the Punycode decoder. All other
                                                                                                // aliases, including empty ones, are used exactly as
                                                                                                // received.
                                                                                                if (deviceAlias.StartsWith("xn--"))
                                                                                                {
                                                                                                    try
                                                                                                    {
                                                                                                        alias = Nunycode.Punycode.ToUnicode(deviceAlias);
                                                                                                    }
                                                                                                    catch (Exception ex)
                                                                                                    {
                                                                                                        // A decode exception is logged and swallowed, so a
                                                                                                        // malformed alias does not stop the parse. In that
                                                                                                        // case Name holds the still-encoded xn-- string.
                                                                                                        log.Error(ex, "Punycode解码失败");
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }

                                                                                    //解析设备序列号。
                                                                                    string serialNumber = null;
                                                                                    // The serial number is stored exactly as received,
                                                                                    // with no trimming or decoding.
                                                                                    DCPDataBlock._DCPValue serialNumberDataBlock = dcpScan.SerialNumber;
                                                                                    if (serialNumberDataBlock != null)
                                                                                    {
                                                                                        DCPString._DCPValue serialNumberData = serialNumberDataBlock.Data as DCPString._DCPValue;
                                                                                        if (serialNumberData != null)
                                                                                        {
                                                                                            serialNumber = serialNumberData.String;
                                                                                        }
                                                                                    }

                                                                                    //解析接入类型。
                                                                                    bool isHost = true;
                                                                                    // isHost defaults to true. A reply with no host
                                                                                    // block, or with a host block of another type, is
                                                                                    // therefore reported as IsHost = true.
                                                                                    DCPDataBlock._DCPValue isHostDataBlock = dcpScan.Host;
                                                                                    if (isHostDataBlock != null)
                                                                                    {
                                                                                        DCPHost._DCPValue isHostData = isHostDataBlock.Data as DCPHost._DCPValue;
                                                                                        if (isHostData != null)
                                                                                        {
                                                                                            isHost = isHostData.IsHost;
                                                                                        }
                                                                                    }

                                                                                    //解析设备摆位。
                                                                                    int devicePosition = 0;
                                                                                    // A missing or mistyped position block gives
                                                                                    // DevicePosition 0. That result looks the same as a
                                                                                    // device that actually reports position 0.
                                                                                    DCPDataBlock._DCPValue positionDataBlock = dcpScan.Position;
                                                                                    if (positionDataBlock != null)
                                                                                    {
                                                                                        DCPPosition._DCPValue positionData = positionDataBlock.Data as DCPPosition._DCPValue;
                                                                                        if (positionData != null)
                                                                                        {
                                                                                            devicePosition = positionData.Position;
                                                                                        }
                                                                                    }

                                                                                    //解析软件版本。
                                                                                    string softwareVersion = null;
                                                                                    // The software version follows the device-type
                                                                                    // pattern: it is read as a string, and then a single
                                                                                    // trailing line feed is dropped.
                                                                                    DCPDataBlock._DCPValue softwareVersionDataBlock = dcpScan.SoftwareVersion;
                                                                                    if (softwareVersionDataBlock != null)
                                                                                    {
                                                                                        DCPString._DCPValue softwareVersionData = softwareVersionDataBlock.Data as DCPString._DCPValue;
                                                                                        if (softwareVersionData != null)
                                                                                        {
                                                                                            softwareVersion = softwareVersionData.String;
                                                                                            if (!String.IsNullOrEmpty(softwareVersion))
                                                                                            {
                                                                                                if (softwareVersion.EndsWith("\n"))
                                                                                                {
                                                                                                    softwareVersion = softwareVersion.Substring(0, softwareVersion.Length - 1);
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }

                                                                                    //解析硬件版本。
                                                                                    string hardwareVersion = null;
                                                                                    // The hardware version uses the same string read and
                                                                                    // single trailing line feed trim as the software
                                                                                    // version above.
                                                                                    DCPDataBlock._DCPValue hardwareVersionDataBlock = dcpScan.HardwareVersion;
                                                                                    if (hardwareVersionDataBlock != null)
                                                                                    {
                                                                                        DCPString._DCPValue hardwareVersionData = hardwareVersionDataBlock.Data as DCPString._DCPValue;
                                                                                        if (hardwareVersionData != null)
                                                                                        {
                                                                                            hardwareVersion = hardwareVersionData.String;
                                                                                            if (!String.IsNullOrEmpty(hardwareVersion))
                                                                                            {
                                                                                                if (hardwareVersion.EndsWith("\n"))
                                                                                                {
                                                                                                    hardwareVersion = hardwareVersion.Substring(0, hardwareVersion.Length - 1);
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }

                                                                                    // Once the scan payload has been reached, every key
                                                                                    // below is written even if its value stayed null.
                                                                                    // Consumers therefore always see the same sixteen
                                                                                    // keys.
                                                                                    deviceJToken = new JObject();
                                                                                    // Sender and Receiver are the frame's own addresses,
                                                                                    // while MACAddress below is the one carried inside
                                                                                    // the scan payload. The two are stored separately
                                                                                    // and are never compared.
                                                                                    deviceJToken["Sender"] = senderMac;
                                                                                    deviceJToken["Receiver"] = receiverMac;

                                                                                    // ScanType and ScanProtocol are read from this
                                                                                    // instance's own properties, so each record carries
                                                                                    // Network and TDCP2024.
                                                                                    deviceJToken["ScanType"] = ScanType;
                                                                                    deviceJToken["ScanProtocol"] = ScanProtocol;

                                                                                    // RequestId holds the integer read from the frame
                                                                                    // header's XID.
                                                                                    deviceJToken["RequestId"] = requestIdValue;

                                                                                    deviceJToken["MACAddress"] = deviceMac;
                                                                                    deviceJToken["IPAddress"] = ipAddress;
                                                                                    deviceJToken["SubNetMask"] = subNetMask;
                                                                                    deviceJToken["Gateway"] = gatewayAddress;

                                                                                    deviceJToken["DeviceType"] = deviceType;
                                                                                    // Name holds the alias after any Punycode decoding.
                                                                                    deviceJToken["Name"] = alias;
                                                                                    deviceJToken["SerialNumber"] = serialNumber;
                                                                                    // IsHost is a JSON boolean, and DevicePosition and
                                                                                    // RequestId are JSON integers. Every other field is
                                                                                    // a string or null.
                                                                                    deviceJToken["IsHost"] = isHost;
                                                                                    deviceJToken["DevicePosition"] = devicePosition;
                                                                                    deviceJToken["SoftwareVersion"] = softwareVersion;
                                                                                    deviceJToken["HardwareVersion"] = hardwareVersion;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The closing line is logged on every path, including each early exit, so even a null
            // return is preceded by it.
            log.Debug("解析完成");
            // Returns the filled JObject, or null when the buffer was empty or the frame was not a
            // complete scan answer.
            return deviceJToken;
        }

        /// <summary>
        /// 销毁资源。
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
