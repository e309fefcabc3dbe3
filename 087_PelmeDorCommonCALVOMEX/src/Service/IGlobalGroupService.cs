using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// 变量组服务
    /// </summary>
    public interface IGlobalGroupService
    {
        /// <summary>
        /// 添加变量组
        /// </summary>
        /// <param name="param">变量组</param>
        void AddGroup(JToken param);
        /// <summary>
        /// 更新变量组（组名称与描述）
        /// </summary>
        /// <param name="param">变量组</param>
        void UpdateGroup(JToken param);
        /// <summary>
        /// 根据数据ID删除变量组
        /// </summary>
        /// <param name="param">数据ID</param>
        void DeleteGroupByDataId(string param);
        /// <summary>
        /// 清空变量组列表（不保留库内第一条记录）
        /// </summary>
        void DeleteGroupList();
        /// <summary>
        /// 根据数据ID获取变量组
        /// </summary>
        /// <param name="param">数据ID</param>
        /// <returns></returns>
        JToken GetGroupByDataId(string param);
        /// <summary>
        /// 根据名称获取变量组
        /// </summary>
        /// <param name="param">名称</param>
        /// <returns></returns>
        JToken GetGroupByName(string param);
        /// <summary>
        /// 获取变量组列表
        /// </summary>
        /// <returns></returns>
        JArray GetGroupList();
    }
}
