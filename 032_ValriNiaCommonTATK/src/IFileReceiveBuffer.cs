/*
 * Contract for a buffer that takes incoming file frames, each with its file offset, and returns
 * the collected data as bytes or text, along with its size, an MD5 string and transfer bookkeeping
 * fields.
 */
using Newtonsoft.Json.Linq;
using System;

namespace ValriNia.Common.TATK
{
    public interface IFileReceiveBuffer : IDisposable
    {

        String ScanType { get; set; }

        String ScanInterface { get; set; }

        JToken RemoteDevice { get; set; }

        String RequestId { get; set; }

        int ErrorCount { get; set; }

        DateTime? SendTime { get; set; }

        Int64? FileSeek { get; }

        void AddFrame(long fileSeek, byte[] param);

        void Reset();

        byte[] GetDataBytes();

        string GetDataString();

        int GetFileSize();

        string GetMD5();
    }
}
