// Stand-in for Lextm.SharpSnmpLib.Messaging (not served): SNMP v1/v2c get, set and bulk walk
// over UDP, messages encoded as BER.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Lextm.SharpSnmpLib.Messaging
{
    public enum WalkMode { Default, WithinSubtree }

    public static class Messenger
    {
        private static int _requestId = new Random().Next(1, 0x7FFF);

        public static IList<Variable> Get(VersionCode version, IPEndPoint endpoint, OctetString community, IList<Variable> variables, int timeout)
            => Request(version, endpoint, community, SnmpType.GetRequestPdu, 0, 0, variables, timeout);

        public static IList<Variable> Set(VersionCode version, IPEndPoint endpoint, OctetString community, IList<Variable> variables, int timeout)
            => Request(version, endpoint, community, SnmpType.SetRequestPdu, 0, 0, variables, timeout);

        /// <summary>Walks the tree under table with GetBulk requests (v2c), appending what the agent returns to list;
        /// returns the number of variables appended.</summary>
        public static int BulkWalk(VersionCode version, IPEndPoint endpoint, OctetString community, OctetString contextName,
            ObjectIdentifier table, IList<Variable> list, int timeout, int maxRepetitions, WalkMode mode, object privacy, object report)
        {
            // contextName, privacy and report are never read here, and a V3 request goes out in
            // the same community form as v1 and v2c. The library uses the privacy provider and
            // report to send SNMP v3 requests.
            if (version == VersionCode.V1) throw new NotSupportedException("GetBulk needs SNMP v2c");
            if (list == null) throw new ArgumentNullException(nameof(list));
            int count = 0;
            ObjectIdentifier next = table;
            while (true)
            {
                IList<Variable> got = Request(version, endpoint, community, SnmpType.GetBulkRequestPdu, 0, maxRepetitions,
                    new List<Variable> { new Variable(next) }, timeout);
                if (got.Count == 0) return count;
                foreach (Variable v in got)
                {
                    if (v.Data.TypeCode == SnmpType.EndOfMibView || (mode == WalkMode.WithinSubtree && !v.Id.StartsWith(table)))
                        return count;
                    list.Add(v);
                    count++;
                }
                next = got[got.Count - 1].Id;
            }
        }

        private static IList<Variable> Request(VersionCode version, IPEndPoint endpoint, OctetString community, SnmpType pdu,
            int statusOrNonRepeaters, int indexOrRepetitions, IList<Variable> variables, int timeout)
        {
            if (endpoint == null) throw new ArgumentNullException(nameof(endpoint));
            if (community == null) throw new ArgumentNullException(nameof(community));
            if (variables == null) throw new ArgumentNullException(nameof(variables));
            int id = Interlocked.Increment(ref _requestId);
            byte[] message = Encode(version, community, pdu, id, statusOrNonRepeaters, indexOrRepetitions, variables);
            using (var udp = new UdpClient(endpoint.AddressFamily))
            {
                udp.Client.ReceiveTimeout = timeout;
                udp.Send(message, message.Length, endpoint);
                DateTime end = DateTime.UtcNow.AddMilliseconds(timeout);
                while (true)
                {
                    IPEndPoint from = null;
                    byte[] reply;
                    try { reply = udp.Receive(ref from); }
                    catch (SocketException e) when (e.SocketErrorCode == SocketError.TimedOut)
                    {
                        // This stub throws System.TimeoutException when no reply arrives. The
                        // library throws its own Lextm.SharpSnmpLib.Messaging.TimeoutException
                        // instead.
                        throw new TimeoutException("no SNMP reply from " + endpoint + " in " + timeout + " ms");
                    }
                    if (Decode(reply, out int replyId, out int status, out int index, out List<Variable> result) && replyId == id)
                    {
                        // A nonzero error status raises InvalidOperationException in this stub.
                        // The library throws its ErrorException for such a response.
                        if (status != 0)
                            throw new InvalidOperationException("SNMP error status " + status + " at index " + index + " from " + endpoint);
                        return result;
                    }
                    if (DateTime.UtcNow > end) throw new TimeoutException("no SNMP reply from " + endpoint + " in " + timeout + " ms");
                }
            }
        }

        internal static byte[] Encode(VersionCode version, OctetString community, SnmpType pdu, int id, int a, int b, IList<Variable> variables)
        {
            var list = variables.SelectMany(v => Ber.Encode(SnmpType.Sequence, v.Id.ToBytes().Concat(v.Data.ToBytes()).ToArray())).ToArray();
            byte[] body = new Integer32(id).ToBytes().Concat(new Integer32(a).ToBytes()).Concat(new Integer32(b).ToBytes())
                .Concat(Ber.Encode(SnmpType.Sequence, list)).ToArray();
            return Ber.Encode(SnmpType.Sequence, new Integer32((int)version).ToBytes().Concat(community.ToBytes())
                .Concat(Ber.Encode(pdu, body)).ToArray());
        }

        /// <summary>Reads a message's version, community, PDU type, request id, the two numbers after it and its variables.</summary>
        internal static bool Decode(byte[] message, out VersionCode version, out OctetString community, out SnmpType pdu,
            out int id, out int a, out int b, out List<Variable> variables)
        {
            version = 0; community = null; pdu = 0; id = a = b = 0; variables = null;
            if (!Ber.Read(new MemoryStream(message), out byte tag, out byte[] seq) || tag != (byte)SnmpType.Sequence) return false;
            var s = new MemoryStream(seq);
            if (!Ber.Read(s, out tag, out byte[] v) || tag != (byte)SnmpType.Integer32) return false;
            version = (VersionCode)Ber.ToSigned(v);
            if (!Ber.Read(s, out tag, out byte[] c) || tag != (byte)SnmpType.OctetString) return false;
            community = new OctetString(c);
            if (!Ber.Read(s, out tag, out byte[] body)) return false;
            pdu = (SnmpType)tag;
            var p = new MemoryStream(body);
            var n = new int[3];
            for (int i = 0; i < 3; i++)
            {
                if (!Ber.Read(p, out tag, out byte[] x) || tag != (byte)SnmpType.Integer32) return false;
                n[i] = (int)Ber.ToSigned(x);
            }
            id = n[0]; a = n[1]; b = n[2];
            if (!Ber.Read(p, out tag, out byte[] vbl) || tag != (byte)SnmpType.Sequence) return false;
            variables = new List<Variable>();
            var vs = new MemoryStream(vbl);
            while (vs.Position < vs.Length)
            {
                if (!Ber.Read(vs, out tag, out byte[] vb) || tag != (byte)SnmpType.Sequence) return false;
                var e = new MemoryStream(vb);
                if (!Ber.Read(e, out tag, out byte[] oid) || tag != (byte)SnmpType.ObjectIdentifier) return false;
                if (!Ber.Read(e, out tag, out byte[] data)) return false;
                variables.Add(new Variable(new ObjectIdentifier(oid, true), DataFactory.Create(tag, data) ?? new Null()));
            }
            return true;
        }

        private static bool Decode(byte[] message, out int id, out int status, out int index, out List<Variable> variables)
            => Decode(message, out _, out _, out SnmpType pdu, out id, out status, out index, out variables) && pdu == SnmpType.ResponsePdu;
    }
}
