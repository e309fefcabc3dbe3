/*
 * Models an 8-byte header with four fields: frame type (1 byte at offset 0), frame mark (1 byte at
 * offset 1), length (2 bytes at offset 2) and XID (4 bytes at offset 4). The Bytes getter writes
 * each present field into its slot, and the Bytes setter hands the same offsets to each field's
 * CopyFrom. Each field's own Bytes logic does the encoding, such as the byte order of the length.
 * When a parent calls the inherited CopyFrom, eight bytes are cut from the source and pass through
 * this setter, which is how a frame's header gets split into fields.
 */
namespace TorvoLin.P600.DCP
{
    public class DCPFrameHeader
    {
        public class _DCPValue : DCPValue
        {
            private DCPFrameType._DCPValue __FrameType;
            public DCPFrameType._DCPValue FrameType
            {
                get
                {
                    return __FrameType;
                }
                set
                {
                    __FrameType = value;
                }
            }

            private DCPFrameMark._DCPValue __FrameMark;
            public DCPFrameMark._DCPValue FrameMark
            {
                get
                {
                    return __FrameMark;
                }
                set
                {
                    __FrameMark = value;
                }
            }

            private DCPLength._DCPValue __DCPLength;
            public DCPLength._DCPValue DCPLength
            {
                get
                {
                    return __DCPLength;
                }
                set
                {
                    __DCPLength = value;
                }
            }

            private DCPXID._DCPValue __XID;
            public DCPXID._DCPValue XID
            {
                get
                {
                    return __XID;
                }
                set
                {
                    __XID = value;
                }
            }

            public override byte[] Bytes
            {
                get
                {
                    // The buffer is sized from Length, which is 8, so absent fields leave zeros.
                    // Each field's CopyTo clips its write to the buffer.
                    byte[] result = new byte[Length];//1 + 1 + 2 + 4
                    //frame type
                    if (__FrameType != null)
                    {
                        __FrameType.CopyTo(result, 0);
                    }
                    //frame mark
                    if (__FrameMark != null)
                    {
                        __FrameMark.CopyTo(result, 1);
                    }
                    //length
                    if (__DCPLength != null)
                    {
                        __DCPLength.CopyTo(result, 2);
                    }
                    //xid
                    if (__XID != null)
                    {
                        __XID.CopyTo(result, 4);
                    }
                    return result;
                }
                set
                {
                    // Field objects are reused when present, so parsing overwrites them in place.
                    // Each field reads only its own width at its offset.
                    var bytes = value;
                    //frame type
                    if (__FrameType == null)
                    {
                        __FrameType = new DCPFrameType._DCPValue();
                    }
                    __FrameType.CopyFrom(bytes, 0);
                    //frame mark
                    if (__FrameMark == null)
                    {
                        __FrameMark = new DCPFrameMark._DCPValue();
                    }
                    __FrameMark.CopyFrom(bytes, 1);
                    //length
                    if (__DCPLength == null)
                    {
                        __DCPLength = new DCPLength._DCPValue();
                    }
                    // The two bytes go to the length field's Bytes setter, which turns them into
                    // an int: 0x00 0x28 becomes 40.
                    __DCPLength.CopyFrom(bytes, 2);
                    //xid
                    if (__XID == null)
                    {
                        __XID = new DCPXID._DCPValue();
                    }
                    __XID.CopyFrom(bytes, 4);
                }
            }

            public _DCPValue()
            {
                Name = "FrameHeader";
                Length = 8;//1 + 1 + 2 + 4
            }
        }

        public class _DCPType : DCPType, ICreateValue
        {
            /// <summary>
            /// Returns a header whose four fields are all null, so its Bytes are eight zero bytes
            /// until fields are set.
            /// </summary>
            public IDCPValue CreateValue()
            {
                return new _DCPValue();
            }

            public _DCPType()
            {
                Name = "FrameHeader";
                Length = 8;//1 + 1 + 2 + 4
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
    }
}
