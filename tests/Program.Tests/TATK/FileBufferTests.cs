/*
 * Sends a random 2500-byte file through the send buffer in 1024-byte frames and feeds each frame,
 * at its offset, into the receive buffer. The receive buffer must rebuild the bytes, the size and
 * the MD5, and the MD5 is also checked against one computed here.
 */
using System;
using System.Collections.Generic;
using TorvoLin.Common.TATK;
using Xunit;

namespace Program.Tests.TATK
{
    public class FileBufferTests
    {
        [Fact]
        public void FramesSentInChunksAreReassembledWithTheSameMD5()
        {
            var data = new byte[2500];
            new Random(7).NextBytes(data);
            var send = new FileSendBufferImpl();
            // 2500 bytes in 1024-byte frames give offsets 0, 1024 and 2048, and the last frame
            // holds 452 bytes.
            send.Load(data, 1024);
            var receive = new FileReceiveBufferImpl();
            var seeks = new List<long>();
            for (var frame = send.GetNextFrame(); frame != null; frame = send.GetNextFrame())
            {
                seeks.Add(frame.FileSeek);
                receive.AddFrame(frame.FileSeek, frame.DataContent);
            }
            Assert.Equal(new long[] { 0, 1024, 2048 }, seeks);
            Assert.Equal(data, receive.GetDataBytes());
            Assert.Equal(2500, receive.GetFileSize());
            Assert.Equal(send.MD5, receive.GetMD5());
            // The expected digest is lowercase hex without dashes.
            Assert.Equal(BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(data)).Replace("-", "").ToLowerInvariant(), send.MD5);
        }
    }
}
