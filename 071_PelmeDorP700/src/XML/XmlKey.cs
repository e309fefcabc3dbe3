/*
 * Gathers, as constants, the element and attribute names of the device configuration XML and the
 * matching JSON keys of a slave device object, so that readers, writers and services spell them
 * the same way. The nested classes mirror the XML nesting; for example,
 * XmlKey.LOC.ARG.KEY_SCAN_RATE names an attribute of the ARG child of LOC.
 */
namespace PelmeDor.P700.XML
{
    /// <summary>
    /// Element and attribute names of the device configuration file (truboot.xml) that the slave
    /// device readers and writers share.
    /// </summary>
    public static class XmlKey
    {
        public static class COM
        {
            public const string TAG = "COM";
        }

        public static class ETH
        {
            public const string TAG = "ETH";
        }

        public static class DP
        {
            public const string TAG = "DP";
            /// <summary>
            /// file_name is the DP element's attribute that holds a file name.
            /// </summary>
            public const string KEY_FILE_NAME = "file_name";
        }

        public static class LOC
        {
            public const string TAG = "LOC";
            /// <summary>
            /// count is the LOC attribute, and Obj.KEY_COUNT is its JSON counterpart.
            /// </summary>
            public const string KEY_COUNT = "count";

            public static class ARG
            {
                public const string TAG = "ARG";
                /// <summary>
                /// The ARG attributes pair with Obj keys: delay_time with DelayTime, scan_rate with
                /// ScanRate, tcp_timeout with TCPTimeout and addr_type with AddrType.
                /// </summary>
                public const string KEY_DELAY_TIME = "delay_time";
                public const string KEY_SCAN_RATE = "scan_rate";
                public const string KEY_TCP_TIMEOUT = "tcp_timeout";
                public const string KEY_ADDR_TYPE = "addr_type";
            }
        }
    }

    /// <summary>
    /// Keys of a slave device's JSON object, as the services and pages read them.
    /// </summary>
    public static class Obj
    {
        /// <summary>
        /// These values are case-sensitive JSON property names, so changing one stops existing
        /// objects from matching.
        /// </summary>
        public const string KEY_DEVICE_TYPE = "DeviceType";
        public const string KEY_DEVICE_TYPE_NAME = "DeviceTypeName";
        public const string KEY_PROTOCOL = "Protocol";
        public const string KEY_POSITION_NAME = "PositionName";
        public const string KEY_ORDER_NUMBER = "OrderNumber";
        public const string KEY_COUNT = "Count";
        public const string KEY_DELAY_TIME = "DelayTime";
        public const string KEY_SCAN_RATE = "ScanRate";
        public const string KEY_TCP_TIMEOUT = "TCPTimeout";
        public const string KEY_ADDR_TYPE = "AddrType";
        /// <summary>
        /// These list keys hold the port and module arrays that the port and module writers turn
        /// into child elements.
        /// </summary>
        public const string KEY_ETH_LIST = "ETHList";
        public const string KEY_COM_LIST = "COMList";
        public const string KEY_MODULE_LIST = "ModuleList";
        public const string KEY_LOC_TYPE = "LOCType";
        public const string KEY_CONFIG_TEMPLATE_NAME = "ConfigTemplateName";
    }
}
