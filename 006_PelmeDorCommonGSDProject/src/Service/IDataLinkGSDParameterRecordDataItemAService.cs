using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Neither add returns an id; the first argument holds the call parameters.
    /// </summary>
    public interface IDataLinkGSDParameterRecordDataItemAService
    {
        /// <summary>
        /// 使用数组参数添加记录数据参数项
        /// </summary>
        /// <param name="addItemListParam"></param>
        /// <param name="itemJArray"></param>
        void AddItemList(JToken addItemListParam, JArray itemJArray);

        /// <summary>
        /// 使用对象参数添加记录数据参数项
        /// </summary>
        /// <param name="addItemParam"></param>
        /// <param name="itemJToken"></param>
        void AddItem(JToken addItemParam, JToken itemJToken);
    }
}
