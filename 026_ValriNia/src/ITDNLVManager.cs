using System;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    /// <summary>
    /// 管理
    /// </summary>
    public interface ITDNLVManager : IDisposable
    {
        /// <summary>
        /// 添加設備
        /// </summary>
        void AddTDD(JToken param);
        /// <summary>
        /// 顯示
        /// </summary>
        /// <param name="param"></param>
        void ShowTDNLV(JToken param);
        /// <summary>
        /// 取得設備列表
        /// </summary>
        JArray GetTDDList(JToken param);
        /// <summary>
        /// 適用過濾
        /// </summary>
        /// <param name="param"></param>
        void ApplyFilter(JToken param);
        /// <summary>
        /// 清空
        /// </summary>
        void Clear(JToken param);
        /// <summary>
        /// 取得元件
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        ITDNLV GetTDNLV(JToken param);
    }
}
