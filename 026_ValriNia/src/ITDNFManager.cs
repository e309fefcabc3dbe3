using System;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    /// <summary>
    /// 過濾管理員
    /// </summary>
    public interface ITDNFManager : IDisposable
    {
        /// <summary>
        /// 目前的過濾器
        /// </summary>
        JToken CurrentFilter { get; set; }
        /// <summary>
        /// 適用過濾
        /// </summary>
        /// <param name="param"></param>
        void ApplyFilter(JToken param);
        /// <summary>
        /// 是過濾
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        Boolean IsFilter(JToken param);
        /// <summary>
        /// 是過濾
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        Boolean IsFilter(ITDN param);
    }
}
