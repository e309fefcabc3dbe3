/*
 * Packs three numbers named On, Off and Span into one 8-byte value. On is a 2-byte Int16 value at
 * offset 0, Off is a 2-byte Int16 value at offset 2, and Span is a 4-byte Int32 value at offset 4.
 * The shared DCPType descriptor is built on first access and reused afterward.
 */
namespace TorvoLin.P600.DCP
{
    public class DCPBlink
    {
        private static _DCPType __DCPType;
        public static _DCPType DCPType { get { if (__DCPType == null) { __DCPType = new _DCPType(); }; return __DCPType; } }

        public class _DCPValue : DCPValue
        {
            private DCPInt16._DCPValue __On;
            public DCPInt16._DCPValue On
            {
                get { return __On; }
                set { __On = value; }
            }

            private DCPInt16._DCPValue __Off;
            public DCPInt16._DCPValue Off
            {
                get { return __Off; }
                set { __Off = value; }
            }

            private DCPInt32._DCPValue __Span;
            public DCPInt32._DCPValue Span
            {
                get { return __Span; }
                set { __Span = value; }
            }

            public override byte[] Bytes
            {
                get
                {
                    // A null part leaves its slot as zero bytes, so the result is 8 bytes long
                    // whatever is set.
                    var result = new byte[8];
                    if (__On != null) { __On.CopyTo(result, 0); }
                    if (__Off != null) { __Off.CopyTo(result, 2); }
                    if (__Span != null) { __Span.CopyTo(result, 4); }
                    return result;
                }
                set
                {
                    var source = value;
                    // Missing parts are created before decoding, so after a set all three parts
                    // exist even if they were null before; existing instances are reused.
                    if (__On == null) { __On = new DCPInt16._DCPValue(); }
                    __On.CopyFrom(source, 0);
                    if (__Off == null) { __Off = new DCPInt16._DCPValue(); }
                    __Off.CopyFrom(source, 2);
                    if (__Span == null) { __Span = new DCPInt32._DCPValue(); }
                    __Span.CopyFrom(source, 4);
                }
            }

            public _DCPValue()
            {
                Name = "Blink";
                Length = 8;
            }
        }
        public class _DCPType : DCPType
        {
            public _DCPType()
            {
                Name = "Blink";
                Length = 8;
            }
        }
    }
}
