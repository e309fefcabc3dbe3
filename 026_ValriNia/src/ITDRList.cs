using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    /// <summary>
    /// TDRList
    /// </summary>
    public interface ITDRList
    {
        /// <summary>
        /// 節點清單
        /// </summary>
        List<ITDN> TDNList { get; set; }
        /// <summary>
        /// 取得設備列表
        /// </summary>
        /// <returns></returns>
        JArray GetTDDList();
        /// <summary>
        /// 清空節點列表
        /// </summary>
        void ClearTDNList();
    }
}
