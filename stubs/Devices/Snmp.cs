// Part of the stand-in devices (see Program.cs): the P600 devices' SNMP v1/v2c agent, reading and writing the messages'
// BER byte by byte on its own. It answers get, get-next, get-bulk and set from the values a device gives it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Devices
{
    public static class Snmp
    {
        public const byte Integer = 0x02, OctetString = 0x04, Null = 0x05, Oid = 0x06, Sequence = 0x30, IpAddress = 0x40, TimeTicks = 0x43;
        const byte GetRequest = 0xA0, GetNextRequest = 0xA1, Response = 0xA2, SetRequest = 0xA3, GetBulkRequest = 0xA5;
        const byte NoSuchObject = 0x80, EndOfMibView = 0x82;

        public sealed class Value
        {
            public readonly byte Tag;
            public readonly byte[] Content;
            public Value(byte tag, byte[] content) { Tag = tag; Content = content; }
        }

        public static Value Text(string text) { return new Value(OctetString, Encoding.UTF8.GetBytes(text)); }

        /// <summary>Object identifiers in their order (by number, part by part).</summary>
        public static readonly IComparer<string> OidOrder = Comparer<string>.Create((a, b) =>
        {
            uint[] x = a.Split('.').Select(uint.Parse).ToArray(), y = b.Split('.').Select(uint.Parse).ToArray();
            for (int i = 0; i < Math.Min(x.Length, y.Length); i++) { if (x[i] != y[i]) { return x[i].CompareTo(y[i]); } }
            return x.Length.CompareTo(y.Length);
        });

        /// <summary>The answer to a request, or null when it is not one this agent reads.</summary>
        public static byte[] Answer(byte[] request, Func<SortedDictionary<string, Value>> values, Func<string, Value, int> set)
        {
            List<Value> message, pdu;
            List<Tuple<string, Value>> bindings;
            try
            {
                message = Read(Read(request).Single().Content);
                pdu = Read(message[2].Content);
                bindings = Read(pdu[3].Content).Select(b => Read(b.Content)).Select(b => Tuple.Create(ReadOid(b[0].Content), b[1])).ToList();
            }
            catch (Exception) { return null; }
            long version = ToSigned(message[0].Content);
            byte type = message[2].Tag;
            var reply = new List<Tuple<string, Value>>();
            int status = 0, index = 0;
            SortedDictionary<string, Value> table = values();
            Func<string, Tuple<string, Value>> next = oid =>
            {
                string key = table.Keys.FirstOrDefault(k => OidOrder.Compare(k, oid) > 0);
                return key == null ? Tuple.Create(oid, new Value(EndOfMibView, new byte[0])) : Tuple.Create(key, table[key]);
            };
            for (int i = 0; i < bindings.Count; i++)
            {
                string oid = bindings[i].Item1;
                if (type == SetRequest)
                {
                    int error = set(oid, bindings[i].Item2);
                    // Each binding's set is applied as it comes, so changes made before a failing
                    // binding stay and later bindings still run, whereas an SNMP set is meant to
                    // take all of its bindings or none.
                    if (error != 0 && status == 0) { status = error; index = i + 1; }
                    reply.Add(bindings[i]);
                }
                else if (type == GetRequest)
                {
                    Value v;
                    if (table.TryGetValue(oid, out v)) { reply.Add(Tuple.Create(oid, v)); }
                    else if (version == 0) { if (status == 0) { status = 2; index = i + 1; } reply.Add(bindings[i]); }
                    else { reply.Add(Tuple.Create(oid, new Value(NoSuchObject, new byte[0]))); }
                }
                else if (type == GetNextRequest || (type == GetBulkRequest && i < ToSigned(pdu[1].Content)))
                {
                    reply.Add(next(oid));
                }
                else if (type == GetBulkRequest)
                {
                    // Repetitions run per variable here: all successors of one variable, then
                    // those of the next. At least one is given even when max-repetitions is 0.
                    // SNMP get-bulk orders them row by row instead, one successor of every
                    // repeating variable per row, and gives none for 0.
                    for (long r = 0; r < Math.Max(1, ToSigned(pdu[2].Content)); r++)
                    {
                        Tuple<string, Value> found = next(oid);
                        reply.Add(found);
                        if (found.Item2.Tag == EndOfMibView) { break; }
                        oid = found.Item1;
                    }
                }
                else { return null; }
            }
            if (version == 0 && reply.Any(r => r.Item2.Tag == EndOfMibView)) { status = 2; index = reply.FindIndex(r => r.Item2.Tag == EndOfMibView) + 1; }
            var list = reply.SelectMany(r => Tlv(Sequence, Tlv(Oid, WriteOid(r.Item1)).Concat(Tlv(r.Item2.Tag, r.Item2.Content)).ToArray())).ToArray();
            var body = Tlv(Integer, pdu[0].Content).Concat(Tlv(Integer, Signed(status))).Concat(Tlv(Integer, Signed(index))).Concat(Tlv(Sequence, list)).ToArray();
            return Tlv(Sequence, Tlv(Integer, message[0].Content).Concat(Tlv(OctetString, message[1].Content)).Concat(Tlv(Response, body)).ToArray());
        }

        /// <summary>The elements (tag, content) one after another in the bytes.</summary>
        static List<Value> Read(byte[] data)
        {
            var list = new List<Value>();
            int p = 0;
            while (p < data.Length)
            {
                byte tag = data[p++];
                int length = data[p++];
                if ((length & 0x80) != 0)
                {
                    int count = length & 0x7F;
                    length = 0;
                    for (int i = 0; i < count; i++) { length = length << 8 | data[p++]; }
                }
                if (p + length > data.Length) { throw new InvalidDataException("truncated"); }
                list.Add(new Value(tag, data.Skip(p).Take(length).ToArray()));
                p += length;
            }
            return list;
        }

        static byte[] Tlv(byte tag, byte[] content)
        {
            var head = new List<byte> { tag };
            if (content.Length < 0x80) { head.Add((byte)content.Length); }
            else
            {
                byte[] length = BitConverter.GetBytes(content.Length).Reverse().SkipWhile(b => b == 0).ToArray();
                head.Add((byte)(0x80 | length.Length));
                head.AddRange(length);
            }
            return head.Concat(content).ToArray();
        }

        static long ToSigned(byte[] content)
        {
            long v = content.Length > 0 && (content[0] & 0x80) != 0 ? -1 : 0;
            foreach (byte b in content) { v = v << 8 | b; }
            return v;
        }

        public static ulong ToUnsigned(byte[] content)
        {
            ulong v = 0;
            foreach (byte b in content) { v = v << 8 | b; }
            return v;
        }

        static byte[] Signed(long value)
        {
            var bytes = new List<byte>(BitConverter.GetBytes(value).Reverse());
            while (bytes.Count > 1 && ((bytes[0] == 0 && (bytes[1] & 0x80) == 0) || (bytes[0] == 0xFF && (bytes[1] & 0x80) != 0))) { bytes.RemoveAt(0); }
            return bytes.ToArray();
        }

        /// <summary>An unsigned value (TimeTicks, or an Integer that fits) in the fewest bytes that keep it positive.</summary>
        public static byte[] Unsigned(uint value) { return Signed(value); }

        static string ReadOid(byte[] c)
        {
            var parts = new List<ulong> { (ulong)(c[0] / 40), (ulong)(c[0] % 40) };
            ulong part = 0;
            for (int i = 1; i < c.Length; i++)
            {
                part = part << 7 | (ulong)(c[i] & 0x7F);
                if ((c[i] & 0x80) == 0) { parts.Add(part); part = 0; }
            }
            return string.Join(".", parts);
        }

        static byte[] WriteOid(string oid)
        {
            ulong[] parts = oid.Split('.').Select(ulong.Parse).ToArray();
            var bytes = new List<byte> { (byte)(parts[0] * 40 + parts[1]) };
            foreach (ulong part in parts.Skip(2))
            {
                var sub = new List<byte> { (byte)(part & 0x7F) };
                for (ulong rest = part >> 7; rest > 0; rest >>= 7) { sub.Insert(0, (byte)(0x80 | (rest & 0x7F))); }
                bytes.AddRange(sub);
            }
            return bytes.ToArray();
        }
    }
}
