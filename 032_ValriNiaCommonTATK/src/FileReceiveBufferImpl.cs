/*
 * Reassembles data that arrives in frames tagged with file offsets, then gives the collected bytes
 * back as one array, a UTF-8 string, a size or an MD5. AddFrame accepts a frame at offset 0 first,
 * and after that only frames whose offset is above the last accepted one. Each read method calls
 * GetDataBytes, which joins all frames under the same lock that AddFrame and Reset use. Reset
 * empties the buffer for a new transfer and leaves RequestId, RemoteDevice, ScanType and
 * ScanInterface unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using NLog;

namespace ValriNia.Common.TATK
{
    /// <summary>
    /// 文件缓冲区，接收方，默认实现
    /// </summary>
    public class FileReceiveBufferImpl : IFileReceiveBuffer
    {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 无参构造方法
        /// </summary>
        public FileReceiveBufferImpl()
        {
            // A null offset is the state in which only a frame at offset 0 can be accepted.
            __FileSeek = null;
            this.FrameList = new LinkedList<FileDataFrame>();
            this.ErrorCount = 0;
            this.SendTime = null;
        }

        /// <summary>
        /// 扫描仪类型
        /// </summary>
        private string __ScanType = null;
        /// <summary>
        /// 扫描仪类型
        /// </summary>
        public string ScanType
        {
            get { return this.__ScanType; }
            set { this.__ScanType = value; }
        }

        /// <summary>
        /// 扫描仪接口
        /// </summary>
        private string __ScanInterface = null;
        /// <summary>
        /// 扫描仪接口
        /// </summary>
        public string ScanInterface
        {
            get { return this.__ScanInterface; }
            set { this.__ScanInterface = value; }
        }

        /// <summary>
        /// 远程设备
        /// </summary>
        private JToken __RemoteDevice = null;
        /// <summary>
        /// 远程设备
        /// </summary>
        public JToken RemoteDevice
        {
            get { return this.__RemoteDevice; }
            set { this.__RemoteDevice = value; }
        }

        /// <summary>
        /// 请求ID
        /// </summary>
        private string __RequestId = null;
        /// <summary>
        /// 请求ID
        /// </summary>
        public string RequestId
        {
            get { return this.__RequestId; }
            set { this.__RequestId = value; }
        }

        /// <summary>
        /// 错误计数
        /// </summary>
        private int __ErrorCount = 0;
        /// <summary>
        /// 错误计数
        /// </summary>
        public int ErrorCount
        {
            get { return this.__ErrorCount; }
            set { this.__ErrorCount = value; }
        }

        /// <summary>
        /// 发送时间
        /// </summary>
        private DateTime? __SendTime = null;
        /// <summary>
        /// 发送时间
        /// </summary>
        public DateTime? SendTime
        {
            get { return this.__SendTime; }
            set { this.__SendTime = value; }
        }

        /// <summary>
        /// 文件偏移量
        /// </summary>
        private long? __FileSeek = null;
        /// <summary>
        /// 文件偏移量
        /// </summary>
        public long? FileSeek
        {
            // Holds the offset of the last accepted frame, or null before any frame. Outside the
            // class and its subclasses it is read-only.
            get { return this.__FileSeek; }
            protected set { this.__FileSeek = value; }
        }
        /// <summary>
        /// 帧列表
        /// </summary>
        private LinkedList<FileDataFrame> FrameList = null;

        /// <summary>
        /// 线程锁
        /// </summary>
        private Object lockObj = new Object();

        /// <summary>
        /// 将数据帧添加到列表中
        /// </summary>
        /// <param name="fileSeek">文件偏移量</param>
        /// <param name="param">数据内容</param>
        public void AddFrame(long fileSeek, byte[] param)
        {
            // The lock makes the offset check and the append one step, so two threads cannot both
            // accept frames against the same stored offset.
            lock(lockObj)
            {
                // After the first frame, a frame is appended only if its offset is greater than
                // the last accepted one, and equal or smaller offsets are dropped silently. For
                // example, offsets 0, 1024, 1024, 512, 2048 keep the frames at 0, 1024 and 2048.
                // The byte count between offsets is not compared with frame lengths.
                if (this.__FileSeek.HasValue)
                {
                    if (fileSeek > this.__FileSeek)
                    {
                        FileDataFrame frame = new FileDataFrame();
                        frame.FileSeek = fileSeek;
                        frame.DataContent = param;
                        this.FrameList.AddLast(frame);
                        // Each accepted frame sets the error count back to zero and the send time
                        // back to null.
                        this.ErrorCount = 0;
                        this.SendTime = null;
                        this.__FileSeek = fileSeek;
                    }
                }
                else
                {
                    // Before any frame, everything not at offset 0 is ignored, so a transfer
                    // joined midway collects nothing until offset 0 arrives.
                    if (fileSeek == 0L)
                    {
                        FileDataFrame frame = new FileDataFrame();
                        frame.FileSeek = fileSeek;
                        frame.DataContent = param;
                        this.FrameList.AddLast(frame);
                        this.ErrorCount = 0;
                        this.SendTime = null;
                        this.__FileSeek = fileSeek;
                    }
                }
            }
        }

        /// <summary>
        /// 重置文件缓冲区
        /// </summary>
        public void Reset()
        {
            // Returns to the constructor's state, so the next accepted frame must again be at
            // offset 0.
            lock(lockObj)
            {
                this.__FileSeek = null;
                this.FrameList = new LinkedList<FileDataFrame>();
                this.__ErrorCount = 0;
                this.__SendTime = null;
            }
        }

        /// <summary>
        /// 将当前的数据集转化成数组
        /// </summary>
        /// <returns>数据集</returns>
        public byte[] GetDataBytes()
        {
            byte[] result = null;
            lock(lockObj)
            {
                // With no frames the result stays null, not an empty array.
                if (this.FrameList.Count > 0)
                {
                    LinkedListNode<FileDataFrame> node = this.FrameList.First;
                    FileDataFrame frame = node.Value;
                    var fileLength = frame.DataContent.Length;
                    // The capacity is only an estimate: the first frame's length times the frame
                    // count, so 3 frames with a 1024-byte first frame give 3072. A larger total
                    // makes the stream grow, and ToArray copies only the bytes written.
                    var length = fileLength * this.FrameList.Count;
                    MemoryStream ms = null;
                    BinaryWriter bw = null;
                    try
                    {
                        ms = new MemoryStream(length);
                        bw = new BinaryWriter(ms);
                        for (node = this.FrameList.First; node != null; node = node.Next)
                        {
                            frame = node.Value;
                            // Frames with null or empty content add nothing. The rest are written
                            // back to back in list order, which is ascending offset order because
                            // AddFrame only appends larger offsets.
                            if (frame.DataContent != null && frame.DataContent.Length != 0)
                            {
                                bw.Write(frame.DataContent);
                            }
                        }
                        bw.Flush();
                        result = ms.ToArray();
                    }
                    catch (Exception e)
                    {
                        // A write error is logged and null is returned, the same value as an empty
                        // buffer.
                        log.Error(e, "将文件缓存转化成数组时发生错误");
                    }
                    finally
                    {
                        if (bw != null)
                        {
                            // Closing the writer also closes the memory stream, after ToArray has
                            // already copied the bytes.
                            bw.Close();
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 将当前的数据集转化为字符串
        /// </summary>
        /// <returns>数据集实际内容字符串</returns>
        public string GetDataString()
        {
            // Returns null both when nothing was collected and when joining the frames failed.
            byte[] param = this.GetDataBytes();
            if (param != null && param.Length != 0)
            {
                return Encoding.UTF8.GetString(param, 0, param.Length);
            }
            return null;
        }

        /// <summary>
        /// 获取当前文件数据集的大小
        /// </summary>
        /// <returns>文件数据集的大小</returns>
        public int GetFileSize()
        {
            // Each call rebuilds the whole array just to read its length. A result of 0 covers
            // both the empty case and the failed case.
            byte[] param = this.GetDataBytes();
            if (param != null && param.Length != 0)
            {
                return param.Length;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取当前文件数据的MD5
        /// </summary>
        /// <returns>指定文件数据集的MD5</returns>
        public string GetMD5()
        {
            // The digest comes from ConstantClass.GetStreamMD5 over a stream holding a copy of the
            // joined bytes. The result is null when there is no data or when that call throws, in
            // which case the error is logged.
            byte[] param = this.GetDataBytes();
            if (param != null && param.Length != 0)
            {
                string result = null;
                try
                {
                    MemoryStream ms = new MemoryStream();
                    ms.Write(param, 0, param.Length);
                    result = ConstantClass.GetStreamMD5(ms);
                    ms.Close();
                }
                catch (Exception e)
                {
                    log.Error(e, "获取已接收数据的MD5时发生错误");
                }
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Dispose takes no lock and leaves the frame list and the lock object null, so the
            // buffer is not meant for use after it. Unlike Reset, it sets the offset to 0 and also
            // clears RemoteDevice, ScanType, ScanInterface and RequestId.
            if (this.FrameList != null)
            {
                this.FrameList.Clear();
                this.FrameList = null;
            }
            if(this.lockObj != null)
            {
                this.lockObj = null;
            }
            this.__FileSeek = 0;
            this.__ErrorCount = 0;
            this.__RemoteDevice = null;
            this.__ScanType = null;
            this.__ScanInterface = null;
            this.__RequestId = null;
            this.__SendTime = null;
        }
    }
}
