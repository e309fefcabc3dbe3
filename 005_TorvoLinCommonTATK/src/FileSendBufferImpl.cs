/*
 * Splits a file or byte array into fixed-size chunks with their offsets, records its length and
 * MD5, and hands chunks out one at a time for sending. Load rebuilds the chunk list under the lock
 * and clears the cursor. GetNextFrame then moves that cursor through the list, using the
 * Transmitting flag to tell a fresh start apart from a finished run. Frame, HasNextFrame and
 * IsFirstFrame read the cursor without moving it. Every cursor move clears ErrorCount and
 * SendTime, which callers set between moves. Dispose nulls the list and lock object, so it must be
 * the last call.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.IO;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 发送文件缓冲器
    /// </summary>
    public class FileSendBufferImpl : IFileSendBuffer
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 只读锁
        /// </summary>
        private Object lockObj = new Object();

        /// <summary>
        /// 文件长度
        /// </summary>
        private Int32 __FileSize;
        /// <summary>
        /// 文件长度
        /// </summary>
        public Int32 FileSize
        {
            get
            {
                return __FileSize;
            }
            protected set
            {
                __FileSize = value;
            }
        }

        /// <summary>
        /// 文件MD5
        /// </summary>
        private String __MD5;
        /// <summary>
        /// 文件MD5
        /// </summary>
        public String MD5
        {
            get
            {
                return __MD5;
            }
            protected set
            {
                __MD5 = value;
            }
        }
        /// <summary>
        /// 错误计数
        /// </summary>
        private int __ErrorCount;
        /// <summary>
        /// 错误计数
        /// </summary>
        public int ErrorCount
        {
            get
            {
                return __ErrorCount;
            }
            set
            {
                __ErrorCount = value;
            }
        }
        /// <summary>
        /// 发送时间
        /// </summary>
        private DateTime? __SendTime;
        /// <summary>
        /// 发送时间
        /// </summary>
        public DateTime? SendTime
        {
            get
            {
                return __SendTime;
            }
            set
            {
                __SendTime = value;
            }
        }

        /// <summary>
        /// 文件帧链表指针
        /// </summary>
        private LinkedList<FileDataFrame> FrameList;
        /// <summary>
        /// 当前文件帧链表指针
        /// </summary>
        private LinkedListNode<FileDataFrame> __Frame;
        /// <summary>
        /// 当前需要发送的文件帧
        /// </summary>
        public FileDataFrame Frame
        {
            // Returns the chunk at the cursor, or null before sending starts and after the last
            // chunk has been passed.
            get
            {
                FileDataFrame frame = null;

                lock (lockObj)
                {
                    if (__Frame != null)
                    {
                        frame = __Frame.Value;
                    }
                    else
                    {
                        frame = null;
                    }
                }

                return frame;
            }
        }
        /// <summary>
        /// 当前文件缓冲吃是否正在发送中
        /// </summary>
        private bool __Transmitting;
        /// <summary>
        /// 当前文件缓冲吃是否正在发送中
        /// </summary>
        public bool Transmitting
        {
            get
            {
                return __Transmitting;
            }
            // Public setter: setting it to false while the cursor is on a chunk makes the next
            // GetNextFrame restart from the first chunk.
            set
            {
                __Transmitting = value;
            }
        }

        /// <summary>
        /// 加载文件
        /// </summary>
        public void Load(String param)
        {
            // Uses 1024-byte chunks.
            Load(param, 1024);
        }
        /// <summary>
        /// 加载文件
        /// </summary>
        public virtual void Load(String param, Int32 size)
        {
            // Reloading drops the old frames and clears the current-frame pointer.
            lock (lockObj)
            {
                FrameList = new LinkedList<FileDataFrame>();
                __Frame = null;
                // Transmitting false with a null cursor is the state GetNextFrame reads as not yet
                // started.
                __Transmitting = false;
                __ErrorCount = 0;
                __SendTime = null;

                // The whole file is read into memory at once; an empty file leaves the chunk list
                // empty.
                byte[] buffer = File.ReadAllBytes(param);
                if (buffer != null && buffer.Length > 0)
                {
                    // Set before the split loop, whose end test reads it back through FileSize.
                    __FileSize = buffer.Length;

                    try
                    {
                        MemoryStream stream = new MemoryStream();
                        stream.Write(buffer, 0, buffer.Length);

                        __MD5 = ConstantClass.GetStreamMD5(stream);

                        // GetStreamMD5 leaves the stream at its end, so it is rewound before
                        // splitting.
                        stream.Seek(0, SeekOrigin.Begin);
                        using (BinaryReader reader = new BinaryReader(stream))
                        {
                            // Each pass records the current position as the offset and reads up to
                            // size bytes; 2500 bytes with size 1024 give chunks at 0, 1024 and
                            // 2048 holding 1024, 1024 and 452 bytes.
                            while (reader.BaseStream.Position < FileSize)
                            {
                                long fileSeek = reader.BaseStream.Position;

                                byte[] fileBuffer = reader.ReadBytes(size);
                                if (fileBuffer != null && fileBuffer.Length > 0)
                                {
                                    FileDataFrame frame = new FileDataFrame();
                                    frame.FileSeek = fileSeek;
                                    frame.DataContent = fileBuffer;

                                    FrameList.AddLast(frame);
                                }
                            }
                        }
                        stream.Close();
                    }
                    catch (Exception e)
                    {
                        // Errors during hashing or splitting are logged, keeping whatever chunks
                        // were added before the failure.
                        log.Error(e, "加载文件数据时发生错误");
                    }
                }
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void Load(byte[] param)
        {
            // Same 1024-byte default chunk size as the path overload.
            Load(param, 1024);
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        public virtual void Load(byte[] param, Int32 size)
        {
            lock (lockObj)
            {
                FrameList = new LinkedList<FileDataFrame>();
                __Frame = null;
                __Transmitting = false;
                __ErrorCount = 0;
                __SendTime = null;

                // Same steps as the path overload, but the length comes straight from the array.
                __FileSize = param.Length;

                try
                {
                    MemoryStream stream = new MemoryStream();
                    stream.Write(param, 0, param.Length);

                    __MD5 = ConstantClass.GetStreamMD5(stream);

                    stream.Seek(0, SeekOrigin.Begin);
                    using (BinaryReader reader = new BinaryReader(stream))
                    {
                        // Splits exactly like the path overload, each chunk keeping the offset it
                        // started at.
                        while (reader.BaseStream.Position < FileSize)
                        {
                            long fileSeek = reader.BaseStream.Position;

                            byte[] fileBuffer = reader.ReadBytes(size);
                            if (fileBuffer != null && fileBuffer.Length > 0)
                            {
                                FileDataFrame frame = new FileDataFrame();
                                frame.FileSeek = fileSeek;
                                frame.DataContent = fileBuffer;

                                FrameList.AddLast(frame);
                            }
                        }
                    }
                    stream.Close();
                }
                catch (Exception e)
                {
                    log.Error(e, "加载数据时发生错误");
                }
            }
        }

        /// <summary>
        /// 获取下一个文件帧
        /// </summary>
        public FileDataFrame GetNextFrame()
        {
            FileDataFrame param = null;

            lock (lockObj)
            {
                // A null cursor with Transmitting set means the run has gone past the last chunk,
                // so null is returned until a reload or until Transmitting is cleared.
                if (__Frame == null)
                {
                    if (__Transmitting)
                    {
                        param = null;
                    }
                    else
                    {
                        // Not yet started: the cursor moves to the first chunk and the run is
                        // marked as transmitting; with an empty list the cursor stays null and the
                        // run counts as finished.
                        __Frame = FrameList.First;
                        __Transmitting = true;

                        __ErrorCount = 0;
                        __SendTime = null;
                        if (__Frame != null)
                        {
                            param = __Frame.Value;
                        }
                    }
                }
                else
                {
                    if (__Transmitting)
                    {
                        LinkedListNode<FileDataFrame> node = __Frame;
                        __Frame = null;

                        // Advances one chunk; past the last, the cursor becomes null while
                        // Transmitting stays true, which marks the end. With three chunks, the
                        // fourth and later calls return null.
                        __Frame = node.Next;

                        __ErrorCount = 0;
                        __SendTime = null;
                        if (__Frame != null)
                        {
                            param = __Frame.Value;
                        }
                    }
                    else
                    {
                        // The cursor is set but a caller cleared Transmitting, so sending restarts
                        // from the first chunk.
                        __Frame = FrameList.First;
                        __Transmitting = true;

                        __ErrorCount = 0;
                        __SendTime = null;
                        if (__Frame != null)
                        {
                            param = __Frame.Value;
                        }
                    }
                }
            }

            return param;
        }

        /// <summary>
        /// 判断是否存在下一个文件帧
        /// </summary>
        public bool HasNextFrame()
        {
            bool param = false;

            lock (lockObj)
            {
                // Before sending starts this answers true without looking at the list; once the
                // run has finished it answers false.
                if (__Frame == null)
                {
                    if (__Transmitting)
                    {
                        param = false;
                    }
                    else
                    {
                        param = true;
                    }
                }
                else
                {
                    // Otherwise it tells whether a chunk follows the cursor.
                    LinkedListNode<FileDataFrame> node = __Frame.Next;

                    param = node != null;
                }
            }

            return param;
        }

        /// <summary>
        /// 判断当前文件帧是否为第一个文件帧
        /// </summary>
        public bool IsFirstFrame()
        {
            bool param = false;

            lock (lockObj)
            {
                // With no current chunk it reports true, both before sending starts and after the
                // run has finished.
                if (__Frame == null)
                {
                    return true;
                }
                else
                {
                    LinkedListNode<FileDataFrame> node = __Frame.Previous;

                    param = node == null;
                }
            }

            return param;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Runs without taking the lock, so it must not overlap other calls on this instance.
            if (__Frame != null)
            {
                __Frame = null;
            }
            if (FrameList != null)
            {
                FrameList.Clear();
                FrameList = null;
            }

            if (lockObj != null)
            {
                lockObj = null;
            }

            __FileSize = 0;
            __ErrorCount = 0;
            __MD5 = null;
            __SendTime = null;

            __Transmitting = false;
        }
    }
}
