using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Links each variable to one storage area together with its Index inside that area.
    /// </summary>
    public interface IModBusStorageAreaRelationService
    {
        /// <summary>
        /// 添加关系
        /// </summary>
        void AddRelation(JToken param);

        /// <summary>
        /// 删除关系 根据变量编号单个
        /// </summary>
        /// <param name="param">变量编号</param>
        void DeleteRelationByVariableId(string param);

        /// <summary>
        /// 查询关系 根据变量编号单个
        /// </summary>
        /// <param name="param">变量编号</param>
        /// <returns>{ProjectId:"",StorageAreaId:"",VariableId,Index:0}</returns>
        JToken GetRelationByVariableId(string param);

        /// <summary>
        /// 查询关系 根据设备或存储区编号列表
        /// </summary>
        /// <returns>JArray[{ProjectId:"",StorageAreaId:"",VariableId,Index:0},..]</returns>
        JArray GetRelationList(string param);
    }
}
