using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Neither add returns an id; the first argument holds the call parameters.
    /// </summary>
    public interface IDataLinkGSDLanguageAService
    {
        /// <summary>
        /// 使用数组参数添加语言项
        /// </summary>
        /// <param name="addLanguageListParam"></param>
        /// <param name="languageJArray"></param>
        void AddLanguageList(JToken addLanguageListParam, JArray languageJArray);

        /// <summary>
        /// 使用对象参数添加语言项
        /// </summary>
        /// <param name="addLanguageParam"></param>
        /// <param name="languageJToken"></param>
        void AddLanguage(JToken addLanguageParam, JToken languageJToken);
    }
}
