using System;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    /// <summary>
    /// TDNSManager
    /// </summary>
    public interface ITDNSManager : IDisposable
    {
        /// <summary>
        /// 取得排序器
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        ITDNS GetSorter(JToken param);
    }
}
