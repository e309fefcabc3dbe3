using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// 变量服务
    /// </summary>
    public interface IGlobalVariableService
    {
        /// <summary>
        /// 添加变量
        /// </summary>
        /// <param name="param">变量</param>
        void AddVariable(JToken param);
        /// <summary>
        /// 更新组名称服务
        /// </summary>
        /// <param name="param">变量</param>
        void UpdateGroupName(JToken param);
        /// <summary>
        /// 更新变量ID服务
        /// </summary>
        /// <param name="param">变量</param>
        void UpdateVariableId(JToken param);
        /// <summary>
        /// 更新变量服务
        /// </summary>
        /// <param name="param">变量</param>
        void UpdateVariable(JToken param);
        /// <summary>
        /// 更新变量服务（更新数据类型）
        /// </summary>
        /// <param name="param">变量</param>
        void UpdateVariableWithDataType(JToken param);
        /// <summary>
        /// 根据变量ID删除变量
        /// </summary>
        /// <param name="param">变量ID</param>
        void DeleteVariableById(int param);
        /// <summary>
        /// 根据数据ID删除变量
        /// </summary>
        /// <param name="param">数据ID</param>
        void DeleteVariableByDataId(string param);
        /// <summary>
        /// 删除变量列表
        /// </summary>
        /// <param name="param">组ID</param>
        void DeleteVariableList(string param);
        /// <summary>
        /// 清空变量列表
        /// </summary>
        void ClearVariableList();
        /// <summary>
        /// 根据变量ID获取变量
        /// </summary>
        /// <param name="param">变量ID</param>
        /// <returns></returns>
        JToken GetVariableById(int param);
        /// <summary>
        /// 根据数据ID获取变量
        /// </summary>
        /// <param name="param">数据ID</param>
        /// <returns></returns>
        JToken GetVariableByDataId(string param);
        /// <summary>
        /// 根据名称获取变量
        /// </summary>
        /// <param name="param">名称</param>
        /// <returns></returns>
        JToken GetVariableByName(string param);
        /// <summary>
        /// 根据变量组ID获取变量列表
        /// </summary>
        /// <param name="param">变量组ID</param>
        /// <returns></returns>
        JArray GetVariableList(string param);
    }
}
