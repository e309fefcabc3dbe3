using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Serial变量组受管对象的配置信息服务的接口
    /// </summary>
    public interface IDataLinkSiemensPLCVariableGroupService
    {
        /// <summary>
        /// 添加列表
        /// </summary>
        /// <param name="addGroupListParam"></param>
        /// <param name="groupJArray"></param> 
        /// <returns></returns>
        void AddGroupList(JToken addGroupListParam, JArray groupJArray);

        /// <summary>  
        /// 添加
        /// </summary>
        /// <param name="addGroupParam"></param> 
        /// <param name="groupJToken"></param>
        /// <returns></returns>
        void AddGroup(JToken addGroupParam, JToken groupJToken);

        /// <summary>
        /// 删除GroupList
        /// </summary>
        /// <param name="param"></param>
        void DeleteGroupList(string param);

        /// <summary>
        /// 删除Group
        /// </summary>
        void DeleteGroup(JToken param);

    }



}
