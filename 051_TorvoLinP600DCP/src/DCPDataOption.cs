/*
 * Defines a one-byte data option with four named values: Network, Device, Control and Broadcast.
 * Each is a shared instance, built lazily, that holds a single byte. GetValue maps a value back to
 * its name by comparing it with those instances by value, so a value parsed from received bytes is
 * recognized even though it is a different object. CreateValue hands out an independent copy, so a
 * caller that changes its value leaves the shared instances unchanged.
 */
namespace TorvoLin.P600.DCP
{
    public class DCPDataOption
    {
        public class _DCPValue : DCPValue, IGetValue<string>
        {
            public void GetValue(out string result)
            {
                // This == is the DCPValue operator, which compares Name, Length and bytes rather
                // than references. A value holding 0xFF yields "Broadcast", while 0x04 matches
                // none of the four and yields null.
                if (this == Network)
                {
                    result = "Network";
                }
                else if (this == DCPDataOption.Device)
                {
                    result = "Device";
                }
                else if (this == DCPDataOption.Control)
                {
                    result = "Control";
                }
                else if (this == DCPDataOption.Broadcast)
                {
                    result = "Broadcast";
                }
                else
                {
                    result = null;
                }
            }
            public _DCPValue()
            {
                Name = "DataOption";
                Length = 1;
            }
        }

        public class _DCPType : DCPType
        {
            public _DCPType()
            {
                Name = "DataOption";
                Length = 1;
            }
        }

        /// <summary>
        /// Gets its Name and Length from the _DCPValue constructor, so an option and a plain value
        /// compare equal when their byte matches.
        /// </summary>
        public class _DCPOption : _DCPValue, IDCPOption
        {
            public IDCPValue CreateValue()
            {
                _DCPValue value = new _DCPValue();

                // The option's byte is copied through CopyFrom into a new array. Null or empty
                // bytes leave the new value without bytes.
                var bytes = Bytes;

                if (bytes == null) { }
                else if (bytes.Length == 0) { }
                else
                {
                    value.CopyFrom(bytes, 0);
                }
                return value;
            }
        }


        private static _DCPType __DCPType;
        public static _DCPType DCPType
        {
            get
            {
                if (__DCPType == null)
                {
                    __DCPType = new _DCPType();
                }
                return __DCPType;
            }
        }

        private static _DCPOption __Network;
        public static _DCPOption Network
        {
            get
            {
                //  1 = Network
                if (__Network == null)
                {
                    __Network = new _DCPOption();
                    // The byte is set once, on first access. Because the instance is shared, any
                    // write to it is seen by all users, whereas CreateValue returns separate
                    // copies.
                    __Network.Bytes = new byte[] { 0x01 };
                }
                return __Network;
            }
        }

        private static _DCPOption __Device;
        public static _DCPOption Device
        {
            get
            {
                //  2 = Device
                if (__Device == null)
                {
                    __Device = new _DCPOption();
                    __Device.Bytes = new byte[] { 0x02 };
                }
                return __Device;
            }
        }

        private static _DCPOption __Control;
        public static _DCPOption Control
        {
            get
            {
                //  3 = Control
                if (__Control == null)
                {
                    __Control = new _DCPOption();
                    __Control.Bytes = new byte[] { 0x03 };
                }
                return __Control;
            }
        }

        private static _DCPOption __Broadcast;
        public static _DCPOption Broadcast
        {
            get
            {
                //  255 = Broadcast
                if (__Broadcast == null)
                {
                    __Broadcast = new _DCPOption();
                    __Broadcast.Bytes = new byte[] { 0xFF };
                }
                return __Broadcast;
            }
        }
    }
}
