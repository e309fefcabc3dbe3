using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 文件发送缓冲器
    /// </summary>
    public interface IFileSendBuffer:IDisposable
    {
        /// <summary>
        /// 文件长度
        /// </summary>
        Int32 FileSize { get; }
        /// <summary>
        /// 文件MD5
        /// </summary>
        String MD5 { get; }
        /// <summary>
        /// 错误计数
        /// </summary>
        int ErrorCount { get; set; }
        /// <summary>
        /// 发送时间
        /// </summary>
        DateTime? SendTime { get; set; }
        /// <summary>
        /// 当前需要发送的文件帧
        /// </summary>
        FileDataFrame Frame { get; }
        /// <summary>
        /// 当前文件缓冲吃是否正在发送中
        /// </summary>
        bool Transmitting { get; set; }

        /// <summary>
        /// 加载文件
        /// </summary>
        void Load(String param);
        /// <summary>
        /// 加载文件
        /// </summary>
        void Load(String param, Int32 size);

        /// <summary>
        /// 加载数据
        /// </summary>
        void Load(byte[] param);
        /// <summary>
        /// 加载数据
        /// </summary>
        void Load(byte[] param, Int32 size);

        /// <summary>
        /// 获取下一个文件帧
        /// </summary>
        FileDataFrame GetNextFrame();

        /// <summary>
        /// 判断是否存在下一个文件帧
        /// </summary>
        bool HasNextFrame();

        /// <summary>
        /// 判断当前文件帧是否为第一个文件帧
        /// </summary>
        bool IsFirstFrame();
    }
}
