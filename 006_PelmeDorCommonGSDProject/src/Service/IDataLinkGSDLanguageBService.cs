using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Deletes the list by parent id, or a single language entry as JSON.
    /// </summary>
    public interface IDataLinkGSDLanguageBService
    {
        /// <summary>
        /// 删除来自父对象id的语言项列表(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteLanguageList(string param);

        /// <summary>
        /// 删除来自父对象的语言项(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteLanguage(JToken param);
    }
}
