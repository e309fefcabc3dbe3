/*
 * Contract pairing Send for outgoing bytes with an OnDataReceived callback that delivers incoming
 * bytes plus two object arguments, along with task and scan fields.
 */
using Newtonsoft.Json.Linq;
using System;

namespace ValriNia.Common.TATK
{
    public interface ITRD
    {
        object Task { get; set; }

        String ScanType { get; set; }

        String ScanInterface { get; set; }

        object ScanInterfaceLock { get; set; }

        JToken RemoteDevice { get; set; }

        void Send(byte[] param);

        Action<Object, Object, byte[]> OnDataReceived { get; set; }

    }
}
