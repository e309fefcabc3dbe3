/*
 * Splits a file or a byte array into fixed-size frames tagged with their start offsets, and hands
 * them out one at a time for sending. Load builds the frame list, FileSize and MD5, and resets the
 * cursor. GetNextFrame then walks the list; the current node and Transmitting together show
 * whether a transfer has not started, is under way, or has run past the last frame. HasNextFrame,
 * IsFirstFrame and Frame read the same cursor, and they share one lock with Load, so a reload
 * cannot interleave with a step. ErrorCount and SendTime are cleared on each load and each step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.Common.TATK
{
    /// <summary>
    /// 文件缓冲区，发送方，默认实现
    /// </summary>
    public class FileSendBufferImpl : IFileSendBuffer
    {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 无参构造方法
        /// </summary>
        public FileSendBufferImpl()
        {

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
        /// 文件大小
        /// </summary>
        private int __FileSize = 0;
        /// <summary>
        /// 文件大小
        /// </summary>
        public int FileSize
        {
            get { return this.__FileSize; }
            protected set { this.__FileSize = value; }
        }

        /// <summary>
        /// 文件的MD5
        /// </summary>
        private String __MD5 = null;
        /// <summary>
        /// 文件的MD5
        /// </summary>
        public String MD5
        {
            get { return this.__MD5; }
            protected set { this.__MD5 = value; }
        }

        /// <summary>
        /// 发生错误的次数
        /// </summary>
        private int __ErrorCount = 0;
        /// <summary>
        /// 发生错误的次数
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
        /// 分段数据列表
        /// </summary>
        private LinkedList<FileDataFrame> FrameList = null;

        /// <summary>
        /// 分段数据
        /// </summary>
        private LinkedListNode<FileDataFrame> __Frame = null;
        /// <summary>
        /// 分段数据
        /// </summary>
        public FileDataFrame Frame
        {
            // Returns the frame last handed out by GetNextFrame. It returns null before the first
            // call and again once the walk has passed the last frame.
            get {
                FileDataFrame result = null;
                lock(lockObj)
                {
                    if(__Frame != null)
                    {
                        result = __Frame.Value;
                    }
                    else
                    {
                        result = null;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// 是否正在传输
        /// </summary>
        private bool __Transmitting = false;
        /// <summary>
        /// 是否正在传输
        /// </summary>
        public bool Transmitting
        {
            // The setter is public. Setting it to false while a frame is current makes the next
            // GetNextFrame start again from the first frame instead of advancing.
            get { return this.__Transmitting; }
            set { this.__Transmitting = value; }
        }

        /// <summary>
        /// 线程锁
        /// </summary>
        private Object lockObj = new Object();

        /// <summary>
        /// 加载文件数据集
        /// </summary>
        /// <param name="param">文件路径</param>
        public void Load(string param)
        {
            // Uses 1024-byte frames.
            Load(param, 1024);
        }

        /// <summary>
        /// 加载文件数据集
        /// </summary>
        /// <param name="param">文件路径</param>
        /// <param name="size">每帧大小，单位:字节</param>
        public virtual void Load(string param, int size)
        {
            // The whole file is read into memory at once. A read failure, such as a missing file,
            // throws out of this method because the try block starts only after the read.
            lock (lockObj)
            {
                // Loading always replaces the frame list, resets the current-frame node and
                // clears the transmit state.
                this.FrameList = new LinkedList<FileDataFrame>();
                this.__Frame = null;
                this.__Transmitting = false;
                this.__ErrorCount = 0;
                this.__SendTime = null;
                byte[] data = File.ReadAllBytes(param);
                // For an empty file no frames are made, and FileSize and MD5 keep any values set
                // by an earlier load.
                if (data != null && data.Length != 0)
                {
                    this.__FileSize = data.Length;
                    try
                    {
                        MemoryStream ms = new MemoryStream();
                        ms.Write(data, 0, data.Length);
                        this.__MD5 = ConstantClass.GetStreamMD5(ms);
                        // The write leaves the position at the end, so the stream is rewound to
                        // make the reader slice from offset 0.
                        ms.Seek(0, SeekOrigin.Begin);
                        using (BinaryReader br = new BinaryReader(ms))
                        {
                            // Each pass records the start offset and reads up to size bytes, so
                            // only the last frame can be shorter. For example, 2500 bytes with
                            // size 1024 give frames at offsets 0, 1024 and 2048 with 1024, 1024
                            // and 452 bytes. size must be positive for the position to advance.
                            while (br.BaseStream.Position < this.FileSize)
                            {
                                long seek = br.BaseStream.Position;
                                byte[] c = br.ReadBytes(size);
                                if (c != null && c.Length != 0)
                                {
                                    FileDataFrame frame = new FileDataFrame();
                                    frame.FileSeek = seek;
                                    frame.DataContent = c;
                                    this.FrameList.AddLast(frame);
                                }
                            }
                        }
                        ms.Close();
                    }
                    catch (Exception e)
                    {
                        // The error is logged, not rethrown, and frames already appended stay in
                        // the list.
                        log.Error(e, "加载文件数据时发生错误");
                    }
                }
            }
        }

        /// <summary>
        /// 加载文件数据集
        /// </summary>
        /// <param name="param">数据数组</param>
        public void Load(byte[] param)
        {
            // Uses the same 1024-byte default as the file overload.
            Load(param, 1024);
        }

        /// <summary>
        /// 加载文件数据集
        /// </summary>
        /// <param name="param">数据数组</param>
        /// <param name="size">每帧大小，单位:字节</param>
        public virtual void Load(byte[] param, int size)
        {
            lock (lockObj)
            {
                this.FrameList = new LinkedList<FileDataFrame>();
                this.__Frame = null;
                this.__Transmitting = false;
                this.__ErrorCount = 0;
                this.__SendTime = null;
                // Unlike the file overload, FileSize is set even for an empty array. That case
                // gives a size of 0, an empty frame list, and an MD5 taken over the empty stream.
                this.__FileSize = param.Length;
                try
                {
                    MemoryStream ms = new MemoryStream();
                    ms.Write(param, 0, param.Length);
                    this.__MD5 = ConstantClass.GetStreamMD5(ms);
                    ms.Seek(0, SeekOrigin.Begin);
                    using (BinaryReader br = new BinaryReader(ms))
                    {
                        while (br.BaseStream.Position < this.FileSize)
                        {
                            long seek = br.BaseStream.Position;
                            byte[] c = br.ReadBytes(size);
                            if (c != null && c.Length != 0)
                            {
                                FileDataFrame frame = new FileDataFrame();
                                frame.FileSeek = seek;
                                frame.DataContent = c;
                                this.FrameList.AddLast(frame);
                            }
                        }
                    }
                    ms.Close();
                }
                catch (Exception e)
                {
                    log.Error(e, "错误加载数据时发生错误");
                }
            }
        }

        /// <summary>
        /// 获取下一帧
        /// </summary>
        /// <returns>帧</returns>
        public FileDataFrame GetNextFrame()
        {
            FileDataFrame result = null;
            lock(lockObj)
            {
                // There are four cursor states. With no node and Transmitting clear, the walk has
                // not started. With no node and Transmitting set, the list was walked past its
                // end, and null is returned on every call until a reload or until Transmitting is
                // cleared.
                if(this.__Frame == null)
                {
                    if(this.Transmitting)
                    {
                        result = null;
                    }
                    else
                    {
                        // Load must have created the list first. For an empty list the first call
                        // still sets Transmitting and returns null, which is at once the finished
                        // state.
                        this.__Frame = this.FrameList.First;
                        this.Transmitting = true;
                        this.__ErrorCount = 0;
                        this.__SendTime = null;
                        if (this.__Frame != null)
                        {
                            result = this.__Frame.Value;
                        }
                        else
                        {
                            result = null;
                        }
                    }
                }
                else
                {
                    if(this.__Transmitting)
                    {
                        // Advancing past the last node leaves the current node null while
                        // Transmitting stays true, which is the finished state. With 3 frames,
                        // successive calls return frame 0, frame 1, frame 2, then null.
                        LinkedListNode<FileDataFrame> temp = this.__Frame;
                        this.__Frame = null;
                        this.__Frame = temp.Next;
                        this.__ErrorCount = 0;
                        this.__SendTime = null;
                        if (this.__Frame != null)
                        {
                            result = this.__Frame.Value;
                        }
                        else
                        {
                            result = null;
                        }
                    }
                    else
                    {
                        // If Transmitting was cleared from outside while a node was current, the
                        // walk restarts from the first frame and Transmitting is set again.
                        this.__Frame = this.FrameList.First;
                        this.Transmitting = true;
                        this.__ErrorCount = 0;
                        this.__SendTime = null;
                        if (this.__Frame != null)
                        {
                            result = this.__Frame.Value;
                        }
                        else
                        {
                            result = null;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 是否还有下一帧
        /// </summary>
        /// <returns>true=存在，false=不存在</returns>
        public bool HasNextFrame()
        {
            bool result = false;
            lock(lockObj)
            {
                // Before the first GetNextFrame this reports true even for an empty list, whose
                // first GetNextFrame then returns null. After the walk has passed the end it
                // reports false.
                if(this.__Frame == null)
                {
                    if(this.Transmitting)
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
                else
                {
                    // With 3 frames this is true after frames 0 and 1 and false after frame 2.
                    LinkedListNode<FileDataFrame> temp = this.__Frame.Next;
                    result = temp != null;
                }
            }
            return result;
        }

        /// <summary>
        /// 是否是首帧
        /// </summary>
        public bool IsFirstFrame()
        {
            bool result = false;
            lock(lockObj)
            {
                // No current node means either not yet started or already past the end, and both
                // cases report true.
                if(this.__Frame == null)
                {
                    return true;
                }
                else
                {
                    // With a current node, the result is true when no previous node exists, that
                    // is, when the current frame is the first one.
                    LinkedListNode<FileDataFrame> temp = this.__Frame.Previous;
                    result = (temp == null);
                }
            }
            return result;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Dispose takes no lock and nulls the frame list and the lock object, so the buffer is
            // not meant for use afterwards. It clears all sending state, including FileSize, MD5
            // and Transmitting.
            if(this.__Frame != null)
            {
                this.__Frame = null;
            }
            if(this.FrameList != null)
            {
                this.FrameList.Clear();
                this.FrameList = null;
            }
            if(this.lockObj != null)
            {
                this.lockObj = null;
            }
            this.__FileSize = 0;
            this.__ErrorCount = 0;
            this.__MD5 = null;
            this.__RemoteDevice = null;
            this.__ScanType = null;
            this.__ScanInterface = null;
            this.__RequestId = null;
            this.__SendTime = null;
            this.__Transmitting = false;
        }
    }
}
