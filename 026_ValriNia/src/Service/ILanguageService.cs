using System;
using Newtonsoft.Json.Linq;

namespace ValriNia.Service
{
    /// <summary>
    /// 語系服務介面
    /// </summary>
    public interface ILanguageService
    {
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="param"></param>
        void AddLanguage(JToken param);

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="param"></param>
        void UpdateLanguage(JToken param);
        /// <summary>
        /// 依名稱取得
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JToken GetLanguageByName(JToken param);

        /// <summary>
        /// 刪除
        /// </summary>
        void DeleteAll();

        /// <summary>
        /// 查無資料
        /// </summary>
        /// <returns></returns>
        Boolean IsEmpty();
    }
}
