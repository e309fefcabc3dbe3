using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// 变量组接口
    /// </summary>
    public interface IDataLinkCALVOMEXGlobalGroupService
    {
        /// <summary>
        /// 添加全局变量组
        /// </summary>
        /// <param name="param">待添加组</param>
        void AddGroup(JToken param);
        /// <summary>
        /// 更新全局变量组（组名称与描述）
        /// </summary>
        /// <param name="param">待更新组</param>
        void UpdateGroup(JToken param);
        /// <summary>
        /// 删除之前判断
        /// </summary>
        /// <returns></returns>
        bool BeforeDeleteGroupJudge();
        /// <summary>
        /// 删除全局变量组
        /// </summary>
        /// <param name="param">组id</param>
        void DeleteGroup(JToken param);
        /// <summary>
        /// 清空变量组
        /// </summary>
        void ClearGroup(JToken param);
    }
}
