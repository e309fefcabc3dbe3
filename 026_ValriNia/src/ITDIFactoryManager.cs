using Newtonsoft.Json.Linq;
using System;

namespace ValriNia
{
    /// <summary>
    /// 数据接口工厂管理器接口
    /// </summary>
    public interface ITDIFactoryManager : IDisposable
    {
        /// <summary>
        /// 添加数据接口工厂
        /// </summary>
        /// <param name="param">数据接口工程实例</param>
        void AddFactory(ITDIFactory param);
        /// <summary>
        /// 根据文件类型、扫描协议与二进制数据创建对应的数据对象
        /// </summary>
        /// <param name="scanType">扫描类型</param>
        /// <param name="scanProtocol">扫描协议</param>
        /// <param name="bytes">二进制数据</param>
        /// <returns>数据对象</returns>
        JToken TryParse(string scanType, string scanProtocol, byte[] bytes);
    }
}
