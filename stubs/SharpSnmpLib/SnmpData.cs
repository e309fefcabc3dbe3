// Stand-in for Lextm.SharpSnmpLib (not served): the SNMP data types the P600 plug-in calls,
// each encoded and decoded as BER (tag, length, contents).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Lextm.SharpSnmpLib
{
    public enum VersionCode { V1 = 0, V2 = 1, V3 = 3 }

    public enum SnmpType : byte
    {
        Integer32 = 0x02, OctetString = 0x04, Null = 0x05, ObjectIdentifier = 0x06, Sequence = 0x30,
        IPAddress = 0x40, Counter32 = 0x41, Gauge32 = 0x42, TimeTicks = 0x43, Opaque = 0x44, Counter64 = 0x46,
        NoSuchObject = 0x80, NoSuchInstance = 0x81, EndOfMibView = 0x82,
        GetRequestPdu = 0xA0, GetNextRequestPdu = 0xA1, ResponsePdu = 0xA2, SetRequestPdu = 0xA3, GetBulkRequestPdu = 0xA5,
    }

    public interface ISnmpData
    {
        SnmpType TypeCode { get; }
        byte[] ToBytes();
    }

    internal static class Ber
    {
        public static byte[] Encode(SnmpType type, byte[] content)
        {
            var o = new List<byte> { (byte)type };
            int n = content.Length;
            if (n < 0x80) o.Add((byte)n);
            else
            {
                var len = new List<byte>();
                for (; n > 0; n >>= 8) len.Insert(0, (byte)n);
                o.Add((byte)(0x80 | len.Count));
                o.AddRange(len);
            }
            o.AddRange(content);
            return o.ToArray();
        }

        public static byte[] Signed(long v)
        {
            var b = new List<byte>();
            do { b.Insert(0, (byte)v); v >>= 8; }
            while (!((v == 0 && (b[0] & 0x80) == 0) || (v == -1 && (b[0] & 0x80) != 0)));
            return b.ToArray();
        }

        public static long ToSigned(byte[] c)
        {
            long v = c.Length > 0 && (c[0] & 0x80) != 0 ? -1 : 0;
            foreach (byte x in c) v = (v << 8) | x;
            return v;
        }

        public static ulong ToUnsigned(byte[] c)
        {
            ulong v = 0;
            foreach (byte x in c) v = (v << 8) | x;
            return v;
        }

        // Reads one TLV; returns false at the end of the stream or when the bytes are no TLV.
        public static bool Read(Stream s, out byte tag, out byte[] content)
        {
            tag = 0; content = null;
            int t = s.ReadByte(), l = s.ReadByte();
            if (t < 0 || l < 0) return false;
            long len = l;
            if ((l & 0x80) != 0)
            {
                int k = l & 0x7F;
                if (k == 0 || k > 4) return false;
                len = 0;
                for (int i = 0; i < k; i++)
                {
                    int x = s.ReadByte();
                    if (x < 0) return false;
                    len = (len << 8) | (uint)x;
                }
            }
            if (len > s.Length - s.Position) return false;
            tag = (byte)t;
            content = new byte[len];
            s.Read(content, 0, (int)len);
            return true;
        }
    }

    public static class DataFactory
    {
        /// <summary>Decodes one BER-encoded value; null when the bytes are no value of a known type.</summary>
        public static ISnmpData CreateSnmpData(byte[] buffer)
        {
            if (buffer == null) throw new ArgumentNullException(nameof(buffer));
            var s = new MemoryStream(buffer);
            return Ber.Read(s, out byte tag, out byte[] c) && s.Position == s.Length ? Create(tag, c) : null;
        }

        internal static ISnmpData Create(byte tag, byte[] c)
        {
            switch ((SnmpType)tag)
            {
                case SnmpType.Integer32: return new Integer32((int)Ber.ToSigned(c));
                case SnmpType.OctetString: return new OctetString(c);
                case SnmpType.ObjectIdentifier: return new ObjectIdentifier(c, true);
                case SnmpType.IPAddress: return c.Length == 4 ? new IP(c) : null;
                case SnmpType.Counter32: return new Counter32((uint)Ber.ToUnsigned(c));
                case SnmpType.Gauge32: return new Gauge32((uint)Ber.ToUnsigned(c));
                case SnmpType.TimeTicks: return new TimeTicks((uint)Ber.ToUnsigned(c));
                case SnmpType.Null:
                case SnmpType.NoSuchObject:
                case SnmpType.NoSuchInstance:
                // These three come back as Null objects whose TypeCode is the received tag. The
                // library has separate NoSuchObject, NoSuchInstance and EndOfMibView classes, so
                // only checks on TypeCode behave the same in both.
                case SnmpType.EndOfMibView: return new Null((SnmpType)tag);
                // Counter64 and Opaque give null here, and Messenger.Decode then stores them as a
                // plain Null. The library decodes them as Counter64 and Opaque values.
                default: return null;
            }
        }
    }

    public sealed class Integer32 : ISnmpData
    {
        private readonly int _value;
        public Integer32(int value) { _value = value; }
        public SnmpType TypeCode => SnmpType.Integer32;
        public int ToInt32() => _value;
        public byte[] ToBytes() => Ber.Encode(TypeCode, Ber.Signed(_value));
        public override string ToString() => _value.ToString();
    }

    public abstract class Unsigned32 : ISnmpData
    {
        private readonly uint _value;
        protected Unsigned32(uint value) { _value = value; }
        public abstract SnmpType TypeCode { get; }
        public uint ToUInt32() => _value;
        public byte[] ToBytes() => Ber.Encode(TypeCode, Ber.Signed(_value));
        public override string ToString() => _value.ToString();
    }

    public sealed class Counter32 : Unsigned32
    {
        public Counter32(uint value) : base(value) { }
        public override SnmpType TypeCode => SnmpType.Counter32;
    }

    public sealed class Gauge32 : Unsigned32
    {
        public Gauge32(uint value) : base(value) { }
        public override SnmpType TypeCode => SnmpType.Gauge32;
    }

    public sealed class TimeTicks : Unsigned32
    {
        public TimeTicks(uint value) : base(value) { }
        public override SnmpType TypeCode => SnmpType.TimeTicks;
        /// <summary>Ticks are hundredths of a second.</summary>
        public TimeSpan ToTimeSpan() => TimeSpan.FromMilliseconds(ToUInt32() * 10.0);
    }

    public sealed class IP : ISnmpData
    {
        private readonly byte[] _raw;
        public IP(byte[] raw) { _raw = (byte[])raw.Clone(); }
        public SnmpType TypeCode => SnmpType.IPAddress;
        public byte[] GetRaw() => (byte[])_raw.Clone();
        public byte[] ToBytes() => Ber.Encode(TypeCode, _raw);
        public override string ToString() => string.Join(".", _raw);
    }

    public sealed class Null : ISnmpData
    {
        public Null() : this(SnmpType.Null) { }
        internal Null(SnmpType type) { TypeCode = type; }
        public SnmpType TypeCode { get; }
        public byte[] ToBytes() => Ber.Encode(TypeCode, new byte[0]);
        public override string ToString() => TypeCode == SnmpType.Null ? "Null" : TypeCode.ToString();
    }

    public sealed class OctetString : ISnmpData
    {
        private readonly byte[] _raw;
        public OctetString(string text) : this(Encoding.UTF8.GetBytes(text ?? throw new ArgumentNullException(nameof(text)))) { }
        public OctetString(string text, Encoding encoding) : this((encoding ?? throw new ArgumentNullException(nameof(encoding))).GetBytes(text ?? throw new ArgumentNullException(nameof(text)))) { }
        public OctetString(byte[] raw) { _raw = (byte[])(raw ?? throw new ArgumentNullException(nameof(raw))).Clone(); }
        public SnmpType TypeCode => SnmpType.OctetString;
        public byte[] GetRaw() => (byte[])_raw.Clone();
        public byte[] ToBytes() => Ber.Encode(TypeCode, _raw);
        public override string ToString() => Encoding.UTF8.GetString(_raw);
        public string ToString(Encoding encoding) => encoding.GetString(_raw);
        public override bool Equals(object obj) => obj is OctetString o && o._raw.SequenceEqual(_raw);
        public override int GetHashCode() => ToString().GetHashCode();
    }

    public sealed class ObjectIdentifier : ISnmpData
    {
        private readonly uint[] _ids;

        public ObjectIdentifier(string text)
        {
            if (text == null) throw new ArgumentNullException(nameof(text));
            _ids = text.Trim().TrimStart('.').Split('.').Select(uint.Parse).ToArray();
            if (_ids.Length < 2) throw new ArgumentException("an object identifier has at least two parts", nameof(text));
        }

        public ObjectIdentifier(uint[] ids) { _ids = (uint[])ids.Clone(); }

        internal ObjectIdentifier(byte[] content, bool ber)
        {
            var ids = new List<uint>();
            uint v = 0;
            foreach (byte b in content)
            {
                v = (v << 7) | (uint)(b & 0x7F);
                if ((b & 0x80) != 0) continue;
                if (ids.Count == 0) { uint first = Math.Min(v / 40, 2); ids.Add(first); ids.Add(v - first * 40); }
                else ids.Add(v);
                v = 0;
            }
            _ids = ids.ToArray();
        }

        public SnmpType TypeCode => SnmpType.ObjectIdentifier;
        internal uint[] ToNumerical() => (uint[])_ids.Clone();

        public byte[] ToBytes()
        {
            var c = new List<byte>();
            for (int i = 1; i < _ids.Length; i++)
            {
                uint v = i == 1 ? _ids[0] * 40 + _ids[1] : _ids[i];
                var part = new List<byte> { (byte)(v & 0x7F) };
                for (v >>= 7; v > 0; v >>= 7) part.Insert(0, (byte)(0x80 | (v & 0x7F)));
                c.AddRange(part);
            }
            return Ber.Encode(TypeCode, c.ToArray());
        }

        /// <summary>True when this identifier lies under (or is) the given root.</summary>
        internal bool StartsWith(ObjectIdentifier root) => _ids.Length >= root._ids.Length && root._ids.SequenceEqual(_ids.Take(root._ids.Length));

        public override string ToString() => string.Join(".", _ids);
        public override bool Equals(object obj) => obj is ObjectIdentifier o && o._ids.SequenceEqual(_ids);
        public override int GetHashCode() => ToString().GetHashCode();
    }

    public sealed class Variable
    {
        public Variable(ObjectIdentifier id) : this(id, new Null()) { }
        // A request variable given no value (null) carries SNMP Null, as one without a value does.
        public Variable(ObjectIdentifier id, ISnmpData data) { Id = id; Data = data ?? new Null(); }
        public ObjectIdentifier Id { get; }
        public ISnmpData Data { get; }
        public override string ToString() => "Variable: Id " + Id + "; Data " + Data;
    }
}
