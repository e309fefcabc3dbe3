/*
 * Adds raw byte storage to a named, fixed-length type, and provides the copying and comparison
 * that every DCP field builds on. CopyFrom cuts Length bytes, or a given count, out of a larger
 * buffer at an offset and stores them through Bytes. CopyTo writes Bytes into a larger buffer at
 * an offset. Because Bytes is virtual, composite values override it to split or assemble their
 * fields, so these same methods parse and serialize whole headers and frames. Equality compares
 * Name, Length and byte content, and treats null and empty byte arrays as equal.
 */
using System.Net.NetworkInformation;

namespace TorvoLin.P600.DCP
{
    public class DCPValue : DCPType, IDCPValue
    {
        private byte[] __Bytes;
        /// <summary>
        /// The array is stored as given, without copying, so a caller that later changes it changes
        /// this value.
        /// </summary>
        public virtual byte[] Bytes
        {
            get
            {
                return __Bytes;
            }
            set
            {
                __Bytes = value;
            }
        }

        /// <summary>Copy数据</summary>
        /// <param name="source">源数据</param>
        /// <param name="index">起始位置</param>
        /// <returns>Copy的数据长度</returns>
        public virtual int CopyFrom(byte[] source, int index)
        {
            int result = 0;
            // The width comes from Length. A zero or negative Length copies nothing, leaves Bytes
            // unchanged and returns 0.
            int length = Length;
            if (length < 1)
            {
                return result;
            }
            if (source == null) { return result; }

            int tosize = index + length;
            int fsize = source.Length;
            // Reading stops at the end of the source: Length 4 at index 4 of a 6-byte source
            // copies only 2 bytes, and Length itself stays 4.
            if (fsize < tosize)
            {
                length = fsize - index;
            }

            byte[] data = new byte[length];
            for (int i = 0; i < length; i++)
            {
                int j = index + i;
                data[i] = source[j];
            }
            // Assigning through the Bytes property lets an overriding setter decode the slice into
            // fields.
            Bytes = data;

            result = length;

            return result;
        }

        /// <summary>
        /// Unlike the two-argument overload, this takes an explicit count and sets Length to the
        /// count actually copied, so blocks of variable size report their real size.
        /// </summary>
        public virtual void CopyFrom(byte[] source, int index, int length)
        {
            if (length < 1)
            {
                return;
            }

            if (source == null) { return; }

            int fixedSize = length;
            int tosize = index + length;
            int fsize = source.Length;
            // A count of 40 at index 10 of a 30-byte source is cut to 20, and Length becomes 20.
            if (fsize < tosize)
            {
                fixedSize = fsize - index;
            }

            byte[] data = new byte[fixedSize];
            for (int i = 0; i < fixedSize; i++)
            {
                int j = index + i;
                data[i] = source[j];
            }
            Length = fixedSize;
            Bytes = data;
        }

        public virtual int CopyTo(byte[] target, int index)
        {
            int result = 0;
            // Reads through the Bytes property, so composite values write their assembled form.
            var source = Bytes;
            if (source == null) { return result; }
            if (source.Length < 1) { return result; }
            int fsize = source.Length;
            if (target == null) { return result; }
            int tosize = target.Length;

            int size = index + fsize;
            // Writing stops at the end of the target: 8 bytes at index 4 of a 10-byte target
            // writes 6 bytes and returns 6.
            if (tosize < size)
            {
                fsize = tosize - index;
            }
            for (int i = 0; i < fsize; i++)
            {
                int j = index + i;
                target[j] = source[i];
            }
            result = fsize;

            return result;
        }

        /// <summary>
        /// Compares by Name, Length and byte content, so two separate instances holding the same
        /// bytes are equal. Bytes is read through the property, so composite values compare their
        /// assembled bytes.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool equals = false;

            if (obj == null) { return equals; }

            if (!(obj is IDCPValue))//判断两个引用是否属于某个类
            {
                return equals;
            }
            var param2 = obj as IDCPValue;
            if (param2 == null) { return equals; }

            if (Name != param2.Name)
            {
                return equals;
            }

            if (Length != param2.Length)
            {
                return equals;
            }

            var source = Bytes;
            var target = param2.Bytes;

            // A null array and an empty array count as the same content.
            if (source == null && target == null)
            {
                equals = true;
                return equals;
            }
            else if (source == null)
            {
                if (target.Length == 0)
                {
                    equals = true;
                    return equals;
                }
                return equals;
            }
            else if (target == null)
            {
                if (source.Length == 0)
                {
                    equals = true;
                    return equals;
                }
                return equals;
            }
            else if (source.Length == 0 && target.Length == 0)
            {
                equals = true;
                return equals;
            }

            // Once the lengths match, the bytes are compared one by one, and the first difference
            // makes the result false.
            int count = source.Length;
            int count2 = target.Length;
            if (count != count2)
            {
                return equals;
            }
            equals = true;

            for (int i = 0; i < count; i++)
            {
                byte _source = source[i];
                byte _target = target[i];
                if (_source != _target)
                {
                    equals = false;
                    break;
                }
            }

            return equals;
        }

        public override int GetHashCode()
        {
            // The hash uses only name, length and bytes, so equal values from different instances
            // hash alike and match as dictionary keys.
            int result = 0;
            string name = Name;
            if (string.IsNullOrEmpty(name) == false)
            {
                result += name.GetHashCode();
            }
            result += Length;

            var bytes = Bytes;
            if (bytes != null && bytes.Length != 0)
            {
                int size = bytes.Length;
                // Only the first four bytes feed the hash, padded with zeros when shorter. Values
                // that differ only after byte four hash alike, and Equals still tells them apart.
                if (size > 4)
                {
                    size = 4;
                }
                byte[] data = new byte[4];
                for (int i = 0; i < size; i++)
                {
                    data[i] = bytes[i];
                }
                // The bytes are reversed before conversion, so on a little-endian host they are
                // read high byte first: 0x00 0x01, padded to 00 01 00 00, gives 65536.
                byte[] temp = new byte[4];
                temp[0] = data[3];
                temp[1] = data[2];
                temp[2] = data[1];
                temp[3] = data[0];
                int p = System.BitConverter.ToInt32(temp, 0);
                // In the default unchecked context the sum wraps on overflow instead of throwing.
                result += p;
            }
            return result;
        }

        /// <summary>
        /// Follows the same rules as Equals, but both operands are DCPValue instances. Two null
        /// references are equal, and a null compared with a non-null is not.
        /// </summary>
        public static bool operator ==(DCPValue value1, DCPValue value2)
        {
            bool equals = false;

            // The null checks use ReferenceEquals because == on these types would call this
            // operator again.
            if (ReferenceEquals(value1, null) && ReferenceEquals(value2, null))
            {
                equals = true;
                return equals;
            }
            if (ReferenceEquals(value1, null))
            {
                return equals;
            }
            else if (ReferenceEquals(value2, null))
            {
                return equals;
            }

            if (value1.Name != value2.Name)
            {
                return equals;
            }

            if (value1.Length != value2.Length)
            {
                return equals;
            }

            var source = value1.Bytes;
            var target = value2.Bytes;

            if (source == null && target == null)
            {
                equals = true;
                return equals;
            }
            else if (source == null)
            {
                if (target.Length == 0)
                {
                    equals = true;
                    return equals;
                }
                return equals;
            }
            else if (target == null)
            {
                if (source.Length == 0)
                {
                    equals = true;
                    return equals;
                }
                return equals;
            }
            else if (source.Length == 0 && target.Length == 0)
            {
                equals = true;
                return equals;
            }

            int count = source.Length;
            int count2 = target.Length;
            if (count != count2)
            {
                return equals;
            }
            equals = true;

            for (int i = 0; i < count; i++)
            {
                byte _source = source[i];
                byte _target = target[i];
                if (_source != _target)
                {
                    equals = false;
                    break;
                }
            }

            return equals;
        }

        /// <summary>
        /// Repeats every check of == with the result inverted, so it always returns the opposite of
        /// ==.
        /// </summary>
        public static bool operator !=(DCPValue value1, DCPValue value2)
        {
            bool equals = true;

            if (ReferenceEquals(value1, null) && ReferenceEquals(value2, null))
            {
                equals = false;
                return equals;
            }
            if (ReferenceEquals(value1, null))
            {
                return equals;
            }
            else if (ReferenceEquals(value2, null))
            {
                return equals;
            }

            if (value1.Name != value2.Name)
            {
                return equals;
            }

            if (value1.Length != value2.Length)
            {
                return equals;
            }

            var source = value1.Bytes;
            var target = value2.Bytes;

            if (source == null && target == null)
            {
                equals = false;
                return equals;
            }
            else if (source == null)
            {
                if (target.Length == 0)
                {
                    equals = false;
                    return equals;
                }
                return equals;
            }
            else if (target == null)
            {
                if (source.Length == 0)
                {
                    equals = false;
                    return equals;
                }
                return equals;
            }
            else if (source.Length == 0 && target.Length == 0)
            {
                equals = false;
                return equals;
            }

            int count = source.Length;
            int count2 = target.Length;
            if (count != count2)
            {
                return equals;
            }
            equals = false;

            for (int i = 0; i < count; i++)
            {
                byte _source = source[i];
                byte _target = target[i];
                if (_source != _target)
                {
                    equals = true;
                    break;
                }
            }

            return equals;
        }
    }
}
