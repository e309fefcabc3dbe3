/*
 * Defines the 2-byte version field with one named value, V0001, which holds 0x00 0x01 and is
 * created on first access. GetValue compares a value with it by content and returns the text
 * 0x0001 on a match, otherwise null. CreateValue returns a separate 2-byte copy of the option.
 */
namespace TorvoLin.P600.DCP
{
    public class DCPVersion
    {
        public class _DCPValue : DCPValue, IGetValue<string>
        {
            public void GetValue(out string result)
            {
                result = null;
                // Only an exact two-byte match counts; a version of 0x00 0x02 leaves the result
                // null.
                if (this == V0001)
                {
                    result = "0x0001";
                }
            }
            public _DCPValue()
            {
                Name = "Version";
                Length = 2;
            }
        }

        public class _DCPType : DCPType
        {
            public _DCPType()
            {
                Name = "Version";
                Length = 2;
            }
        }

        public class _DCPOption : _DCPValue, IDCPOption
        {
            public IDCPValue CreateValue()
            {
                _DCPValue value = new _DCPValue();

                // The copy is made through CopyFrom, using the inherited Length of 2.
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
        
        private static _DCPOption __V0001;
        public static _DCPOption V0001
        {
            get
            {
                if (__V0001 == null)
                {
                    __V0001 = new _DCPOption();
                    __V0001.Bytes = new byte[] { 0x00, 0x01 };
                }
                return __V0001;
            }
        }
    }
}
