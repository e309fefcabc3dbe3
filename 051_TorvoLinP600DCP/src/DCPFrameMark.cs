/*
 * Defines a one-byte frame mark whose four named values each set a different single bit. Each
 * named value is a shared instance created on first access. GetValue names a value by comparing it
 * with these instances by content, and CreateValue returns an independent copy for use in a frame.
 */
namespace TorvoLin.P600.DCP
{
    public class DCPFrameMark
    {
        public class _DCPValue : DCPValue, IGetValue<string>
        {
            public void GetValue(out string result)
            {
                // Only an exact byte matches. A mark of 0x03, which has both the GetRequest and
                // GetResponse bits set, gives null rather than either name.
                if (this == GetRequest)
                {
                    result = "GetRequest";
                }
                else if (this == DCPFrameMark.GetResponse)
                {
                    result = "GetResponse";
                }
                else if (this == DCPFrameMark.SetRequest)
                {
                    result = "SetRequest";
                }
                else if (this == DCPFrameMark.SetResponse)
                {
                    result = "SetResponse";
                }
                else
                {
                    result = null;
                }
            }
            public _DCPValue()
            {
                Name = "FrameMark";
                Length = 1;
            }
        }

        public class _DCPType : DCPType
        {
            public _DCPType()
            {
                Name = "FrameMark";
                Length = 1;
            }
        }

        /// <summary>
        /// The constructor repeats the Name and Length that the _DCPValue base constructor already
        /// set, so options compare equal to plain values holding the same byte.
        /// </summary>
        public class _DCPOption : _DCPValue, IDCPOption
        {
            public IDCPValue CreateValue()
            {
                _DCPValue value = new _DCPValue();

                // The option's single byte is copied through CopyFrom into a new array, so the
                // returned value can change without touching the shared option. Null or empty
                // bytes leave it without bytes.
                var bytes = Bytes;

                if (bytes == null) { }
                else if (bytes.Length == 0) { }
                else
                {
                    value.CopyFrom(bytes, 0);
                }
                return value;
            }

            public _DCPOption()
            {
                Name = "FrameMark";
                Length = 1;
            }
        }


        private static _DCPType __DCPType;
        /// <summary>
        /// Created on first access and then shared by every caller.
        /// </summary>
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

        private static _DCPOption __GetRequest;
        public static _DCPOption GetRequest
        {
            get
            {
                //  0x01/00000001为通讯帧的Get请求，由请求上发
                if (__GetRequest == null)
                {
                    __GetRequest = new _DCPOption();
                    // The byte is assigned only when the instance is first created; later reads
                    // return the same object.
                    __GetRequest.Bytes = new byte[] { 0x01 };
                }
                return __GetRequest;
            }
        }

        private static _DCPOption __GetResponse;
        public static _DCPOption GetResponse
        {
            get
            {
                //  0x02/00000010为通讯帧的Get响应，由响应返回
                if (__GetResponse == null)
                {
                    __GetResponse = new _DCPOption();
                    __GetResponse.Bytes = new byte[] { 0x02 };
                }
                return __GetResponse;
            }
        }

        private static _DCPOption __SetRequest;
        public static _DCPOption SetRequest
        {
            get
            {
                //  100 = 0x4/00000100为通讯帧的Set请求
                if (__SetRequest == null)
                {
                    __SetRequest = new _DCPOption();
                    __SetRequest.Bytes = new byte[] { 0x04 };
                }
                return __SetRequest;
            }
        }

        private static _DCPOption __SetResponse;
        public static _DCPOption SetResponse
        {
            get
            {
                //  1000 = 0x8/00001000为通讯帧的Set响应
                if (__SetResponse == null)
                {
                    __SetResponse = new _DCPOption();
                    __SetResponse.Bytes = new byte[] { 0x08 };
                }
                return __SetResponse;
            }
        }
    }
}
