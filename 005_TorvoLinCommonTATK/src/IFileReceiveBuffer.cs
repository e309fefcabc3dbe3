using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 文件接收缓冲器
    /// </summary>
    public interface IFileReceiveBuffer: IDisposable
    {
        /// <summary>
        /// 错误计数
        /// </summary>
        int ErrorCount { get; set; }
        /// <summary>
        /// 发送时间
        /// </summary>
        DateTime? SendTime { get; set; }
        /// <summary>
        /// 当前文件指针位置
        /// </summary>
        long? FileSeek { get; }

        /// <summary>
        /// 向接收缓冲器添加一个文件帧
        /// </summary>
        void AddFrame(long fileSeek, byte[] param);

        /// <summary>
        /// 重置
        /// </summary>
        void Reset();

        /// <summary>
        /// 获取已接收的数据，返回二进制数据
        /// </summary>
        byte[] GetDataBytes();
        /// <summary>
        /// 获取已接收的数据，返回字符串
        /// </summary>
        string GetDataString();

        /// <summary>
        /// 已接收文件大小
        /// </summary>
        Int32 GetFileSize();
        /// <summary>
        /// 返回已接收文件的MD5
        /// </summary>
        String GetMD5();
    }
}
