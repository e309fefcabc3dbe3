/*
 * Contract for the sending side of a file transfer: Load takes the content as a string or byte
 * array, optionally with a size, and GetNextFrame, HasNextFrame and IsFirstFrame walk it as
 * FileDataFrame pieces, beside error-count and send-time fields.
 */
using Newtonsoft.Json.Linq;
using System;

namespace ValriNia.Common.TATK
{
    public interface IFileSendBuffer : IDisposable
    {
        String ScanType { get; set; }

        String ScanInterface { get; set; }    

        JToken RemoteDevice { get; set; }

        String RequestId { get; set; }

        int FileSize { get; }

        string MD5 { get; }

        int ErrorCount { get; set; }

        DateTime? SendTime { get; set; }

        FileDataFrame Frame { get; }

        bool Transmitting { get; set; }

        void Load(String param);

        void Load(String param, int size);

        void Load(byte[] param);

        void Load(byte[] param, int size);

        FileDataFrame GetNextFrame();

        bool HasNextFrame();

        bool IsFirstFrame();

    }
}
