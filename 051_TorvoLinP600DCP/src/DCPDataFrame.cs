/*
 * Serializes and parses a frame body with three parts: a 2-byte version at offset 0, an 8-byte
 * header at offset 2, and a data block of variable size from offset 10. The Bytes getter joins the
 * parts into one array. The Bytes setter and CopyFrom split an array back into parts, and each
 * part reads its own width through its own CopyFrom. The size of the data block comes from the
 * length field inside the header just parsed, so the header must be decoded before the data. A
 * single _DCPType, built lazily, describes the fixed 10-byte minimum.
 */
namespace TorvoLin.P600.DCP
{
    public class DCPDataFrame
    {
        public class _DCPValue : DCPValue
        {
            private DCPVersion._DCPValue __Version;
            public DCPVersion._DCPValue Version
            {
                get
                {
                    return __Version;
                }
                set
                {
                    __Version = value;
                }
            }

            private DCPFrameHeader._DCPValue __Header;
            public DCPFrameHeader._DCPValue Header
            {
                get
                {
                    return __Header;
                }
                set
                {
                    __Header = value;
                }
            }

            private DCPDataBlock._DCPValue __Data;
            public DCPDataBlock._DCPValue Data
            {
                get
                {
                    return __Data;
                }
                set
                {
                    __Data = value;
                }
            }

            public override byte[] Bytes
            {
                get
                {
                    // The size is the fixed 10 bytes plus whatever the data block holds. A missing
                    // version or header still gets its slot, left as zeros, so the data always
                    // starts at offset 10; a 40-byte block gives a 50-byte result.
                    int length = 10;//2+8
                    if (__Data != null)
                    {
                        length = 10 + __Data.Length;
                    }
                    byte[] result = new byte[length];
                    if (__Version != null)
                    {
                        __Version.CopyTo(result, 0);
                    }
                    if (__Header != null)
                    {
                        __Header.CopyTo(result, 2);
                    }
                    if (__Data != null)
                    {
                        __Data.CopyTo(result, 10);
                    }
                    return result;
                }
                set
                {
                    // Missing parts are created before parsing, and existing part objects are
                    // reused and overwritten in place.
                    var bytes = value;

                    //version
                    if (__Version == null)
                    {
                        __Version = new DCPVersion._DCPValue();
                    }
                    __Version.CopyFrom(bytes, 0);

                    //header
                    if (__Header == null)
                    {
                        __Header = new DCPFrameHeader._DCPValue();
                    }
                    __Header.CopyFrom(bytes, 2);

                    //data
                    var length = __Header.DCPLength;
                    // The data size is taken from the header just decoded. Without a length field,
                    // or with a size of zero or less, parsing stops here and any data block from
                    // an earlier parse stays as it was.
                    if (length == null)
                    {
                        return;
                    }
                    var dataLength = length.DCPLength;
                    if (dataLength < 1)
                    {
                        return;
                    }
                    // The full length is read as data; for a length of 40 that is 40 bytes from
                    // offset 10.
                    if (dataLength > 0)
                    {
                        if (__Data == null)
                        {
                            __Data = new DCPDataBlock._DCPValue();
                        }
                        var dl = dataLength;
                        // This overload also sets the block's Length to the number of bytes
                        // actually copied, so the frame's Length and Bytes follow the received
                        // size.
                        __Data.CopyFrom(bytes, 10, dl);
                    }
                }
            }

            /// <summary>
            /// Computed on each read from the data block rather than stored: 10 with no block, 26
            /// with a 16-byte block.
            /// </summary>
            public override int Length
            {
                get
                {
                    int length = 10;//2+8
                    if (__Data != null)
                    {
                        length = 10 + __Data.Length;
                    }
                    return length;
                }
                // Assignments are ignored, so the Length = 10 in the constructor has no effect and
                // the value always follows the data block.
                set
                {
                }
            }

            /// <summary>
            /// Like the Bytes setter, this takes the header length as the full data size, but
            /// always creates a data block, even of size zero.
            /// </summary>
            public override int CopyFrom(byte[] source, int index)
            {
                var result = Length;//2+8
                var i = index;
                //version
                if (__Version == null)
                {
                    __Version = new DCPVersion._DCPValue();
                }
                // The version is read at index itself. i then moves past each part, so the header
                // is read at index + 2 and the data at index + 10.
                __Version.CopyFrom(source, index);
                i += 2;//version:2

                //Header
                if (__Header == null)
                {
                    __Header = new DCPFrameHeader._DCPValue();
                }
                __Header.CopyFrom(source, i);
                i += 8;//header:8

                //data
                int size = 0;
                var length = __Header.DCPLength;
                if (length != null)
                {
                    // A header declaring 40 makes this read 40 bytes starting at index + 10, and a
                    // missing length field leaves size at 0. With size 0 the three-argument
                    // CopyFrom returns at once, so a reused block keeps its earlier bytes.
                    size = length.DCPLength;
                }

                if (__Data == null)
                {
                    __Data = new DCPDataBlock._DCPValue();
                }
                __Data.CopyFrom(source, i, size);
                // The returned count is the fixed 10 plus the declared size, for example 50 for a
                // declared length of 40.
                result = 10 + size;

                return result;
            }

            public _DCPValue()
            {
                Name = "DataFrame";
                Length = 10;
            }
        }

        public class _DCPType : DCPType
        {
            public _DCPType()
            {
                Name = "DataFrame";
                Length = 10;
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
