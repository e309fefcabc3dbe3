using System;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    /// <summary>
    /// TDNLVFactory管理
    /// </summary>
    public interface ITDNLVFactoryManager : IDisposable
    {
        /// <summary>
        /// 添加工廠
        /// </summary>
        /// <param name="param"></param>
        void AddFactory(ITDNLVFactory param);
        /// <summary>
        /// 產生器
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        ITDNLV Generate(JToken param);
    }
}
