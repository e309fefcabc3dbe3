using System;

namespace ValriNia
{
    /// <summary>
    /// 語系元件
    /// </summary>
    public interface ILanguageHelper
    {
        /// <summary>
        /// 翻譯
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        String Translate(String param);
        /// <summary>
        /// 翻譯
        /// </summary>
        /// <param name="key"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        String Translate(String key, String language);
    }
}
