/*
 * Collects the option blocks of a scan reply, each held as a DCPDataBlock value, into ten named
 * slots: network name, MAC and IP, plus device category, name, serial number, host, position,
 * software version and hardware version. CopyFrom reads a 2-byte length in front of the given
 * index, cuts out that many bytes and hands them to the Bytes setter. The setter walks those bytes
 * block by block and sorts each block into its slot by its header's option and child option.
 * Reading Bytes concatenates the stored blocks again in one fixed order, and Length sums their
 * sizes.
 */
using System.Collections.Generic;

namespace TorvoLin.P600.DCP
{
    public class DCPScan
    {
        private static _DCPType __DCPType;
        public static _DCPType DCPType { get { if (__DCPType == null) { __DCPType = new _DCPType(); }; return __DCPType; } }

        public class _DCPValue : DCPValue
        {
            private DCPDataBlock._DCPValue __NetworkName;
            public DCPDataBlock._DCPValue NetworkName { get { return __NetworkName; } set { __NetworkName = value; } }

            private DCPDataBlock._DCPValue __MAC;
            public DCPDataBlock._DCPValue MAC { get { return __MAC; } set { __MAC = value; } }

            private DCPDataBlock._DCPValue __IP;
            public DCPDataBlock._DCPValue IP { get { return __IP; } set { __IP = value; } }

            private DCPDataBlock._DCPValue __DeviceType;
            public DCPDataBlock._DCPValue DeviceType { get { return __DeviceType; } set { __DeviceType = value; } }

            private DCPDataBlock._DCPValue __DeviceName;
            public DCPDataBlock._DCPValue DeviceName { get { return __DeviceName; } set { __DeviceName = value; } }

            private DCPDataBlock._DCPValue __SerialNumber;
            public DCPDataBlock._DCPValue SerialNumber { get { return __SerialNumber; } set { __SerialNumber = value; } }

            private DCPDataBlock._DCPValue __Host;
            public DCPDataBlock._DCPValue Host { get { return __Host; } set { __Host = value; } }

            private DCPDataBlock._DCPValue __Position;
            public DCPDataBlock._DCPValue Position { get { return __Position; } set { __Position = value; } }

            private DCPDataBlock._DCPValue __SoftwareVersion;
            public DCPDataBlock._DCPValue SoftwareVersion { get { return __SoftwareVersion; } set { __SoftwareVersion = value; } }

            private DCPDataBlock._DCPValue __HardwareVersion;
            public DCPDataBlock._DCPValue HardwareVersion { get { return __HardwareVersion; } set { __HardwareVersion = value; } }

            public override byte[] Bytes
            {
                get
                {
                    // Blocks are appended in slot order, not in the order they arrived, so
                    // re-encoding a reply that listed IP before the network name yields the name
                    // first.
                    var bytenList = new List<byte>();

                    // A slot is skipped when it is null, or when its block encodes to null or to
                    // an empty array; the same three checks repeat for every slot below.
                    if (__NetworkName != null)
                    {
                        var bytes = __NetworkName.Bytes;
                        if (bytes != null)
                        {
                            if (bytes.Length > 0)
                            {
                                bytenList.AddRange(bytes);
                            }
                        }
                    }

                    if (__MAC != null)
                    {
                        var bytes = __MAC.Bytes;
                        if (bytes != null)
                        {
                            if (bytes.Length > 0)
                            {
                                bytenList.AddRange(bytes);
                            }
                        }
                    }

                    if (__IP != null)
                    {
                        var bytes = __IP.Bytes;
                        if (bytes != null)
                        {
                            if (bytes.Length > 0)
                            {
                                bytenList.AddRange(bytes);
                            }
                        }
                    }

                    if (__DeviceType != null)
                    {
                        var bytes = __DeviceType.Bytes;
                        if (bytes != null)
                        {
                            if (bytes.Length > 0)
                            {
                                bytenList.AddRange(bytes);
                            }
                        }
                    }

                    if (__DeviceName != null)
                    {
                        var bytes = __DeviceName.Bytes;
                        if (bytes != null)
                        {
                            if (bytes.Length > 0)
                            {
                                bytenList.AddRange(bytes);
                            }
                        }
                    }

                    if (__SerialNumber != null)
                    {
                        var bytes = __SerialNumber.Bytes;
                        if (bytes != null)
                        {
                            if (bytes.Length > 0)
                            {
                                bytenList.AddRange(bytes);
                            }
                        }
                    }

                    if (__Host != null)
                    {
                        var bytes = __Host.Bytes;
                        if (bytes != null)
                        {
                            if (bytes.Length > 0)
                            {
                                bytenList.AddRange(bytes);
                            }
                        }
                    }

                    if (__Position != null)
                    {
                        var bytes = __Position.Bytes;
                        if (bytes != null)
                        {
                            if (bytes.Length > 0)
                            {
                                bytenList.AddRange(bytes);
                            }
                        }
                    }

                    if (__SoftwareVersion != null)
                    {
                        var bytes = __SoftwareVersion.Bytes;
                        if (bytes != null)
                        {
                            if (bytes.Length > 0)
                            {
                                bytenList.AddRange(bytes);
                            }
                        }
                    }

                    if (__HardwareVersion != null)
                    {
                        var bytes = __HardwareVersion.Bytes;
                        if (bytes != null)
                        {
                            if (bytes.Length > 0)
                            {
                                bytenList.AddRange(bytes);
                            }
                        }
                    }

                    // When no slot contributes bytes, the result is null rather than an empty
                    // array.
                    byte[] result = null;
                    if (bytenList.Count > 0)
                    {
                        result = bytenList.ToArray();
                    }
                    return result;
                }
                set
                {
                    var bytes = value;
                    // A null value throws NullReferenceException here.
                    var bLength = bytes.Length;
                    var bIndex = 0;
                    var bIndex2 = bLength - 1;

                    // The loop runs while at least two bytes remain, so a lone trailing byte is
                    // never parsed as a block; for a 10-byte buffer the last start index tried is
                    // 8.
                    while (bIndex < bIndex2)
                    {
                        var dcpDataBlock = new DCPDataBlock._DCPValue();
                        // CopyFrom returns how many bytes the block consumed, and bIndex advances
                        // by that count before the block is examined, so dropped blocks are still
                        // stepped over.
                        bIndex += dcpDataBlock.CopyFrom(bytes, bIndex);

                        var dcpDataHeader = dcpDataBlock.Header;
                        // A block with a missing header, option, child option or length, or with a
                        // length below 1, is dropped without touching any slot.
                        if (dcpDataHeader == null) { continue; }

                        var dcpDataOption = dcpDataHeader.Option;
                        if (dcpDataOption == null) { continue; }

                        // The child option is cast with as, so a child option that is not a
                        // DCPValue also becomes null and the block is dropped.
                        var dcpOption = dcpDataHeader.ChildOption as DCPValue;
                        if (dcpOption == null) { continue; }

                        var dcpLength = dcpDataHeader.DCPLength;
                        if (dcpLength == null) { continue; }
                        var hLength = dcpLength.Length;
                        if (hLength < 1) { continue; }

                        // Only the Network and Device option groups are sorted; a block of any
                        // other group, or with an unmatched child option, is dropped. When two
                        // blocks map to the same slot, the later one replaces the earlier.
                        if (dcpDataOption == DCPDataOption.Network)
                        {
                            if (dcpOption == DCPNetwork.Name)
                            {
                                __NetworkName = dcpDataBlock;
                            }
                            else if (dcpOption == DCPNetwork.MAC)
                            {
                                __MAC = dcpDataBlock;
                            }
                            else if (dcpOption == DCPNetwork.IP)
                            {
                                __IP = dcpDataBlock;
                            }
                            else { continue; }
                        }
                        else if (dcpDataOption == DCPDataOption.Device)
                        {
                            if (dcpOption == DCPDevice.Category)
                            {
                                __DeviceType = dcpDataBlock;
                            }
                            else if (dcpOption == DCPDevice.Name)
                            {
                                __DeviceName = dcpDataBlock;
                            }
                            else if (dcpOption == DCPDevice.SerialNumber)
                            {
                                __SerialNumber = dcpDataBlock;
                            }
                            else if (dcpOption == DCPDevice.Host)
                            {
                                __Host = dcpDataBlock;
                            }
                            else if (dcpOption == DCPDevice.Position)
                            {
                                __Position = dcpDataBlock;
                            }
                            else if (dcpOption == DCPDevice.SoftwareVersion)
                            {
                                __SoftwareVersion = dcpDataBlock;
                            }
                            else if (dcpOption == DCPDevice.HardwareVersion)
                            {
                                __HardwareVersion = dcpDataBlock;
                            }
                            else { continue; }
                        }
                        else { continue; }
                    }
                }
            }

            public override int Length
            {
                // MAC and IP add fixed counts of 10 and 16, and Host and Position add 8 each,
                // instead of their blocks' own Length; the other slots add their block's Length.
                // With only a MAC and an IP stored, the result is 26.
                get
                {
                    var result = 0;
                    if (__NetworkName != null) { result += __NetworkName.Length; }
                    if (__MAC != null) { result += 10; }
                    if (__IP != null) { result += 16; }
                    if (__DeviceType != null) { result += __DeviceType.Length; }
                    if (__DeviceName != null) { result += __DeviceName.Length; }
                    if (__SerialNumber != null) { result += __SerialNumber.Length; }
                    if (__Host != null) { result += 8; }
                    if (__Position != null) { result += 8; }
                    if (__SoftwareVersion != null) { result += __SoftwareVersion.Length; }
                    if (__HardwareVersion != null) { result += __HardwareVersion.Length; }
                    return result;
                }
                // Assignments are ignored, including the 0 set in the constructor; the value is
                // always computed from the slots.
                set { }
            }

            /// <summary>
            /// Reads the data length from the two bytes just before index, most significant first,
            /// then copies that many bytes from index onward into Bytes and returns the count
            /// copied. A return of 0 means nothing was read and the slots are unchanged.
            /// </summary>
            public override int CopyFrom(byte[] source, int index)
            {
                var i = 0;
                var z = index - 2;
                // An index below 2 leaves no room for the length prefix, a null source has nothing
                // to read, and an index past the end returns 0 before any byte is touched.
                if (z < 0) { return i; }
                if (source == null) { return i; }
                var bLength = source.Length;
                if (bLength < index) { return i; }
                var lengthBytes = new byte[4];
                // lengthBytes is filled low byte first for BitConverter on a little-endian host,
                // so the prefix bytes {0x00, 0x0C} produce length 12.
                lengthBytes[1] = source[z];
                var w = z + 1;
                lengthBytes[0] = source[w];
                var length = System.BitConverter.ToInt32(lengthBytes, 0);
                // A zero length returns 0 without calling the Bytes setter, leaving existing slots
                // as they were.
                if (length < 1) { return i; }
                var section = length;
                var r = index + section;
                // A length running past the end of source is clipped: a 20-byte source, index 4
                // and length 32 give section 16.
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
                // The Bytes setter parses the copied section and overwrites only the slots whose
                // blocks it finds; slots not present in this section keep their earlier values.
                Bytes = buffers;
                // The returned count is the clipped section, not the prefix value; when index
                // equals the source length, the count is 0.
                i = section;
                return i;
            }

            public _DCPValue()
            {
                Name = "Scan";
                Length = 0;
            }
        }

        public class _DCPType : DCPType
        {
            public _DCPType()
            {
                Name = "Scan";
                Length = 0;
            }
        }
    }
}
