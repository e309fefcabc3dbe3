using System;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    /// <summary>
    /// TDNLVFactory
    /// </summary>
    public interface ITDNLVFactory : IDisposable
    {
        /// <summary>
        /// 掃描類型
        /// </summary>
        String ScanType { get; set; }
        /// <summary>
        /// 產生器
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        ITDNLV Generate(JToken param);
    }
}
