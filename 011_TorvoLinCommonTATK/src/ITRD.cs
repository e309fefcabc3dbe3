using System;
using System.Threading.Tasks;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 远程连接器，可以管理来自本地服务器或客户端的调用
    /// </summary>
    public interface ITRD : IDisposable
    {
        #region 属性接口

        /// <summary>
        /// 当前微服务器管理的任务
        /// </summary>
        object Task { get; set; }

        /// <summary>
        /// 添加一个可选的标记
        /// </summary>
        object Tag { get; set; }

        /// <summary>
        /// 当接收到消息数据
        /// </summary>
        Action<object, object, byte[]> OnDataReceived { get; set; }

        #endregion 属性接口

        #region 公开接口

        /// <summary>
        /// 启动
        /// </summary>
        void Startup();

        /// <summary>
        /// 关闭
        /// </summary>
        void Shutdown();

        /// <summary>
        /// 发送数据
        /// </summary>
        void Send(byte[] param);

        #endregion 公开接口
    }
}
