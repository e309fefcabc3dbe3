/*
 * Collects incoming chunks of a file in arrival order and rebuilds the received bytes on demand.
 * AddFrame first accepts only a chunk at offset 0, and after that only chunks whose offset is
 * greater than the last accepted one; each accepted chunk clears the error count and send time.
 * GetDataBytes joins the chunks under a lock, and GetDataString, GetFileSize and GetMD5 all build
 * on its result. Reset empties the buffer for a new transfer. Dispose must be the last call
 * because it nulls the list and the lock object.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 文件接收缓冲器
    /// </summary>
    public class FileReceiveBufferImpl : IFileReceiveBuffer
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 只读锁
        /// </summary>
        private Object lockObj = new Object();

        public FileReceiveBufferImpl()
        {
            // Null means no chunk has been accepted yet, which AddFrame treats as waiting for
            // offset 0.
            __FileSeek = null;

            __FrameList = new LinkedList<FileDataFrame>();

            __ErrorCount = 0;
            __SendTime = null;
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
        /// 当前文件指针位置
        /// </summary>
        private long? __FileSeek;
        /// <summary>
        /// 当前文件指针位置
        /// </summary>
        public long? FileSeek
        {
            get
            {
                return __FileSeek;
            }
            protected set
            {
                __FileSeek = value;
            }
        }

        /// <summary>
        /// 文件数据帧列表
        /// </summary>
        private LinkedList<FileDataFrame> __FrameList;

        /// <summary>
        /// 向接收缓冲器添加一个文件帧
        /// </summary>
        public void AddFrame(long fileSeek, byte[] param)
        {
            lock (lockObj)
            {
                // Once a chunk is held, only a strictly larger offset is accepted; a repeated or
                // older offset, such as a resend of offset 1024 after 1024 was stored, is dropped
                // without any change.
                if (__FileSeek.HasValue)
                {
                    if (fileSeek > __FileSeek.Value)
                    {
                        FileDataFrame frame = new FileDataFrame();
                        frame.FileSeek = fileSeek;
                        frame.DataContent = param;
                        __FrameList.AddLast(frame);

                        // A newly accepted chunk clears the retry state kept for the previous one.
                        __ErrorCount = 0;
                        __SendTime = null;

                        __FileSeek = fileSeek;
                    }
                }
                else
                {
                    // With nothing received yet, any chunk not starting at offset 0 is ignored, so
                    // a transfer cannot begin mid-file.
                    if (fileSeek == 0)
                    {
                        FileDataFrame frame = new FileDataFrame();
                        frame.FileSeek = fileSeek;
                        frame.DataContent = param;
                        __FrameList.AddLast(frame);

                        __ErrorCount = 0;
                        __SendTime = null;

                        __FileSeek = fileSeek;
                    }
                }
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            lock (lockObj)
            {
                // Clearing the offset makes the next AddFrame wait again for offset 0.
                __FileSeek = null;

                if (__FrameList != null)
                {
                    if (__FrameList.Count > 0)
                    {
                        __FrameList.Clear();
                    }
                }
                else
                {
                    // Recreates the list if Dispose had set it to null.
                    __FrameList = new LinkedList<FileDataFrame>();
                }

                __ErrorCount = 0;
                __SendTime = null;
            }
        }

        /// <summary>
        /// 获取已接收的数据，返回二进制数据
        /// </summary>
        public byte[] GetDataBytes()
        {
            byte[] param = null;

            lock (lockObj)
            {
                if (__FrameList.Count > 0)
                {
                    LinkedListNode<FileDataFrame> head = __FrameList.First;
                    FileDataFrame frame = head.Value;
                    Int32 sliceSize = frame.DataContent != null ? frame.DataContent.Length : 0;
                    // The initial capacity guesses that every chunk is as long as the first: three
                    // chunks with a 1024-byte first chunk reserve 3072 bytes, and the stream grows
                    // if more is written.
                    Int32 bufferSize = sliceSize * __FrameList.Count;
                    MemoryStream stream = null;
                    BinaryWriter writer = null;

                    try
                    {
                        stream = new MemoryStream(bufferSize);
                        writer = new BinaryWriter(stream);

                        for (LinkedListNode<FileDataFrame> item = __FrameList.First; item != null; item = item.Next)
                        {
                            frame = item.Value;
                            // Null or empty chunks add nothing, so the result is the non-empty
                            // chunks joined in arrival order.
                            if (frame.DataContent != null && frame.DataContent.Length > 0)
                            {
                                writer.Write(frame.DataContent);
                            }
                        }
                        writer.Flush();

                        // The copy is taken inside try; the finally block then closes the writer
                        // together with its stream.
                        param = stream.ToArray();
                    }
                    catch (Exception e)
                    {
                        // On failure the error is logged and null is returned, the same as for an
                        // empty buffer.
                        log.Error(e, "将文件缓存转化成数组时发生错误");
                    }
                    finally
                    {
                        if (writer != null)
                        {
                            writer.Close();
                        }
                    }
                }
            }

            return param;
        }

        /// <summary>
        /// 获取已接收的数据，返回字符串
        /// </summary>
        public string GetDataString()
        {
            byte[] buffer = GetDataBytes();
            if (buffer != null && buffer.Length > 0)
            {
                // Decodes the joined bytes as UTF-8; null when nothing has been received.
                return Encoding.UTF8.GetString(buffer, 0, buffer.Length);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 已接收文件大小
        /// </summary>
        public Int32 GetFileSize()
        {
            // The size is found by rebuilding the full byte array, so each call copies every
            // received chunk.
            byte[] buffer = GetDataBytes();
            if (buffer != null && buffer.Length > 0)
            {
                return buffer.Length;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 返回已接收文件的MD5
        /// </summary>
        public String GetMD5()
        {
            byte[] buffer = GetDataBytes();

            if (buffer != null && buffer.Length > 0)
            {
                String param = null;

                try
                {
                    MemoryStream stream = new MemoryStream();
                    // GetStreamMD5 rewinds the stream itself, so no seek is needed after this
                    // write.
                    stream.Write(buffer, 0, buffer.Length);

                    param = ConstantClass.GetStreamMD5(stream);

                    stream.Close();
                }
                catch (Exception e)
                {
                    log.Error(e, "获取已接收数据的MD5时发生错误");
                }

                // Null when hashing fails; the error is logged.
                return param;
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
            // Runs without taking the lock, so it must not overlap other calls on this instance.
            if (__FrameList != null)
            {
                if (__FrameList.Count > 0)
                {
                    __FrameList.Clear();
                }

                __FrameList = null;
            }

            if (lockObj != null)
            {
                lockObj = null;
            }

            __FileSeek = 0;
            __ErrorCount = 0;
            __SendTime = null;
        }
    }
}
