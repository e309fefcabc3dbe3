/*
 * Defines a one-byte frame type with two named values, Broadcast (0xFF) and Unicast (0x01), each
 * built on first access and shared. GetValue turns a value back into its name by comparing it with
 * these two by value. CreateValue returns a separate copy.
 */
namespace TorvoLin.P600.DCP
{
    public class DCPFrameType
    {
        public class _DCPValue : DCPValue, IGetValue<string>
        {
            public void GetValue(out string result)
            {
                // == compares Name, Length and bytes, so any FrameType value holding 0x01 gives
                // Unicast, and a byte such as 0x00 gives null.
                if (this == Broadcast)
                {
                    result = "Broadcast";
                }
                else if (this == DCPFrameType.Unicast)
                {
                    result = "Unicast";
                }
                else
                {
                    result = null;
                }
            }
            public _DCPValue()
            {
                Name = "FrameType";
                Length = 1;
            }
        }

        public class _DCPType : DCPType
        {
            public _DCPType()
            {
                Name = "FrameType";
                Length = 1;
            }
        }

        /// <summary>
        /// Has no constructor of its own; the _DCPValue constructor gives it the Name FrameType and
        /// a Length of 1.
        /// </summary>
        public class _DCPOption : _DCPValue, IDCPOption
        {
            public IDCPValue CreateValue()
            {
                _DCPValue value = new _DCPValue();

                // A null or empty array leaves the new value without bytes; otherwise the one byte
                // is copied.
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
        
        private static _DCPOption __Broadcast;
        public static _DCPOption Broadcast
        {
            get
            {
                if (__Broadcast == null)
                {
                    __Broadcast = new _DCPOption();
                    __Broadcast.Bytes = new byte[] { 0xFF };
                }
                return __Broadcast;
            }
        }

        private static _DCPOption __Unicast;
        public static _DCPOption Unicast
        {
            get
            {
                if (__Unicast == null)
                {
                    __Unicast = new _DCPOption();
                    __Unicast.Bytes = new byte[] { 0x01 };
                }
                return __Unicast;
            }
        }
    }
}
