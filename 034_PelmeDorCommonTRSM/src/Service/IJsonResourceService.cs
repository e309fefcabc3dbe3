using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// Combined contract. Inputs are mixed: AddResource and GetResourceByKey take parsed JToken,
    /// while DeleteResource, GetResourceList and GetResourceByParentId take raw strings. Batch add
    /// returns a result message rather than throwing per item; GetResourceList expects a JSON array
    /// of keys.
    /// </summary>
    public interface IJsonResourceService
    {
        /// <summary>
        /// 批量添加资源
        /// </summary>
        /// <param name="param">资源json格式 数组</param>
        /// <returns>添加结果消息</returns>
        string AddResource(JToken param);

        /// <summary>
        /// 删除资源
        /// </summary>
        /// <param name="param">删除id</param>
        void DeleteResource(string param);

        /// <summary>
        /// 根据KEY集合获取资源
        /// </summary>
        /// <param name="param">KEY集合 格式 json array</param>
        /// <returns>资源列表</returns>
        JArray GetResourceList(string param);

       

        /// <summary>
        /// 根据父Id查询资源
        /// </summary>
        /// <param name="param">json数据格式：{ "PARENT_ID":value }</param>
        /// <returns>资源信息,返回 ResourceInfo 格式 json数组对象</returns>
        JToken GetResourceByParentId(string param);

        /// <summary>
        /// 根据key获取资源
        /// </summary>
        /// <param name="param">查询key,格式为：{ "Key":"value" }</param>
        /// <returns>资源数据 返回 ResourceInfo 格式 josn对象</returns>
        JToken GetResourceByKey(JToken param);
    }
}
