/*
 * Holds text that goes on the wire as UTF-8 bytes padded with zeros to a multiple of 4, and keeps
 * Length in step with the text. Setting String or Bytes updates Length. CopyFrom reads a 2-byte
 * length that precedes the text in a larger buffer, then hands the bytes to the Bytes setter.
 */
using System;
using System.Text;

namespace TorvoLin.P600.DCP
{
    public class DCPString
    {
        private static _DCPType __DCPType;
        public static _DCPType DCPType { get { if (__DCPType == null) { __DCPType = new _DCPType(); }; return __DCPType; } }

        /// <summary>
        /// A string with Length rounded up to a multiple of 4. Length set from String counts UTF-8
        /// bytes.
        /// </summary>
        public class _DCPValue : DCPValue
        {
            private string __String;
            public string String
            {
                get { return __String; }
                set
                {
                    __String = value;
                    if (!string.IsNullOrEmpty(__String))
                    {
                        var length = Encoding.UTF8.GetByteCount(__String);
                        // The length is rounded up to a multiple of 4: 5 bytes give Length 8,
                        // and 8 bytes stay 8. Null or empty gives 0.
                        var l1 = length % 4;
                        if (l1 != 0)
                        {
                            var l2 = length / 4;
                            var l3 = l2 + 1;
                            var l4 = l3 * 4;
                            Length = l4;
                        }
                        else
                        {
                            Length = length;
                        }
                    }
                    else
                    {
                        Length = 0;
                    }
                }
            }

            public override byte[] Bytes
            {
                get
                {
                    byte[] result = null;
                    // Null or empty text encodes as null, not as an empty array.
                    if (string.IsNullOrEmpty(__String)) { return result; }

                    var length = Encoding.UTF8.GetByteCount(__String);
                    var l1 = length % 4;
                    if (l1 != 0)
                    {
                        var l2 = length / 4;
                        var l3 = l2 + 1;
                        var l4 = l3 * 4;
                        length = l4;
                    }

                    // The buffer is sized from the padded UTF-8 byte count. Padding bytes stay
                    // zero.
                    result = new byte[length];
                    var bytes = Encoding.UTF8.GetBytes(__String);

                    if (bytes == null) { return result; }
                    if (bytes.Length < 1) { return result; }

                    var q1 = bytes.Length;
                    // UTF-8 bytes are copied up to the padded size.
                    if (q1 < length)
                    {
                        length = q1;
                    }
                    for (int i = 0; i < length; i++)
                    {
                        result[i] = bytes[i];
                    }

                    return result;
                }
                set
                {
                    var bytes = value;
                    // A null or empty array stores a null String and Length 0.
                    string s = null;
                    int l = 0;
                    if (bytes == null) { }
                    else if (bytes.Length < 1) { }
                    else
                    {
                        // Decoding keeps the zero padding as NUL characters, so 8 bytes holding
                        // "abcde" and three zeros give a String of 8 characters.
                        s = Encoding.UTF8.GetString(bytes);
                        if (string.IsNullOrEmpty(s)) { }
                        else { l = s.Length; }
                    }
                    __String = s;
                    // Here Length is the decoded character count, not the UTF-8 byte count or its
                    // padded size: the two bytes of "é" give Length 1, while setting String to "é"
                    // gives Length 4.
                    Length = l;
                }
            }

            /// <summary>
            /// Works as DCPScan's CopyFrom does: the two bytes before index hold the text length,
            /// most significant first. That many bytes from index onward, clipped to the end of
            /// source, become the text.
            /// </summary>
            public override int CopyFrom(byte[] source, int index)
            {
                var i = 0;
                var z = index - 2;
                // An index below 2, a null source, an index past the end and a zero length each
                // return 0 with String and Length unchanged.
                if (z < 0) { return i; }
                if (source == null) { return i; }
                var bLength = source.Length;
                if (bLength < index) { return i; }
                var lengthBytes = new byte[4];
                lengthBytes[1] = source[z];
                var w = z + 1;
                lengthBytes[0] = source[w];
                var length = System.BitConverter.ToInt32(lengthBytes, 0);
                if (length < 1) { return i; }
                var section = length;
                var r = index + section;
                if (bLength < r)
                {
                    section = bLength - index;
                }
                var buffers = new byte[section];
                for (int j = 0; j < section; j++)
                {
                    var x = index + j;
                    buffers[j] = source[x];
                }
                Bytes = buffers;
                // Set after the Bytes setter, so the copied byte count replaces the character
                // count that setter stored; a 2-byte "é" ends with Length 2.
                Length = section;
                i = section;
                return i;
            }

            public _DCPValue()
            {
                Name = "String";
                Length = 0;
            }
        }

        public class _DCPType : DCPType
        {
            public _DCPType()
            {
                Name = "String";
                Length = 0;
            }
        }
    }
}
