/*
 * Checks raw Ethernet frame bytes against a network adapter's MAC address given as text. Both
 * methods parse the address, accepting colon or hyphen separators, and require it to be six bytes
 * long. IsSendFrame compares it with bytes 6 to 11, the source address slot, and IsBroadcastFrame
 * compares it with bytes 0 to 5, the destination slot. Any null, short or unparsable input gives
 * false, and parse failures are logged.
 */
using NLog;
using System;
using System.Net.NetworkInformation;


namespace TorvoLin.P600.DCP
{
    public static class DCPFrameHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>判断是否是发送的Frame</summary>
        /// <param name="data">帧数据</param>
        /// <param name="macAddress">网卡MAC地址</param>
        /// <returns>是否是发送的Frame</returns>
        public static bool IsSendFrame(byte[] data, string macAddress)
        {
            bool result = false;

            if (data == null) { return result; }
            int length = data.Length;

            // Twelve bytes are needed so that offsets 6 to 11 can be read.
            if (length < 12) { return result; }

            if (string.IsNullOrEmpty(macAddress)) { return result; }

            string mac_str = macAddress;
            if (macAddress.Contains(":"))
            {
                // Colons become hyphens, so an address written with colons is parsed in the same
                // form as one written with hyphens.
                mac_str = macAddress.Replace(":", "-");
            }

            PhysicalAddress mac;
            try
            {
                mac = PhysicalAddress.Parse(mac_str);
            }
            catch (Exception ex)
            {
                log.Error(ex, "MAC地址不合法: MACAddress: " + mac_str);
                return result;
            }

            //先判断是否是发送帧
            var comparisond = mac.GetAddressBytes();
            if (comparisond == null) { return result; }
            int count2 = comparisond.Length;
            // Only six-byte addresses are compared; any other length gives false.
            if (count2 != 6) { return result; }

            byte[] target = new byte[6];
            target[0] = data[0 + 6];
            target[1] = data[1 + 6];
            target[2] = data[2 + 6];
            target[3] = data[3 + 6];
            target[4] = data[4 + 6];
            target[5] = data[5 + 6];

            int k = 0;
            // k reaches 6 only when no byte differs. The first mismatch breaks out early with k
            // below 6.
            for (; k < 6; k++)
            {
                byte _target = comparisond[k];
                byte _source = target[k];
                if (_source != _target)
                {
                    break;
                }
            }
            if (k >= 6)
            {
                result = true;
            }
            return result;
        }

        /// <summary>判断Frame的目标地址是否是该网卡MAC地址</summary>
        /// <param name="data">帧数据</param>
        /// <param name="macAddress">网卡MAC地址</param>
        /// <returns>目标地址是否是该网卡MAC地址</returns>
        public static bool IsBroadcastFrame(byte[] data, string macAddress)
        {
            bool result = false;

            if (data == null) { return result; }
            int length = data.Length;

            // Six bytes are enough here because only offsets 0 to 5 are read.
            if (length < 6) { return result; }

            if (string.IsNullOrEmpty(macAddress)) { return result; }

            string mac_str = macAddress;
            if (macAddress.Contains(":"))
            {
                mac_str = macAddress.Replace(":", "-");
            }

            PhysicalAddress mac;
            try
            {
                mac = PhysicalAddress.Parse(mac_str);
            }
            catch (Exception ex)
            {
                log.Error(ex, "MAC地址不合法: MACAddress: " + mac_str);
                return result;
            }

            var comparisond = mac.GetAddressBytes();
            if (comparisond == null) { return result; }
            int count2 = comparisond.Length;
            if (count2 != 6) { return result; }

            byte[] target = new byte[6];
            // The first six bytes are compared with the adapter address byte by byte, in the same
            // way IsSendFrame compares offsets 6 to 11.
            target[0] = data[0];
            target[1] = data[1];
            target[2] = data[2];
            target[3] = data[3];
            target[4] = data[4];
            target[5] = data[5];

            int k = 0;
            for (; k < 6; k++)
            {
                byte _target = comparisond[k];
                byte _source = target[k];
                if (_source != _target)
                {
                    break;
                }
            }
            if (k >= 6)
            {
                result = true;
            }
            return result;
        }
    }
}
