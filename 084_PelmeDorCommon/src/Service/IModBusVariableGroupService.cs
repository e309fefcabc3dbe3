using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Deleting a group goes by GroupId, and a group's children are left out of GetGroupList here.
    /// </summary>
    public interface IModBusVariableGroupService
    {
        /// <summary>
        /// 添加变量组
        /// </summary>
        /// <param name="param">组编号GroupId 项目编号ProjectId</param>
        string AddGroup(JToken param);

        /// <summary>
        /// 删除变量组
        /// </summary>
        /// <param name="param">组编号GroupId</param>
        void DeleteGroup(string param);

        /// <summary>
        /// 查询变量组 不带泛型子类
        /// </summary>
        JArray GetGroupList(string param);
    }
}
