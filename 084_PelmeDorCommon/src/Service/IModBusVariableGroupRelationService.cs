using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Links each variable to a single variable group.
    /// </summary>
    public interface IModBusVariableGroupRelationService
    {
        /// <summary>
        /// 添加关系
        /// </summary>
        void AddRelation(JToken param);

        /// <summary>
        /// 删除关系 根据变量编号
        /// </summary>
        /// <param name="param">变量编号</param>
        void DeleteRelationByVariableId(string param);

        /// <summary>
        /// 查询关系 根据变量编号
        /// </summary>
        /// <param name="param">变量编号</param>
        JToken GetRelationByVariableId(string param);

        /// <summary>
        /// 查询关系 根据设备或组编号
        /// </summary>
        /// <param name="param">设备编号 变量组编号</param>
        JArray GetRelationList(string param);
    }
}
