using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// 变量管理接口
    /// </summary>
    public interface IDataLinkCALVOMEXGlobalVariableService
    {
        /// <summary>
        /// 添加全局变量
        /// </summary>
        /// <param name="param">待添加的变量记录</param>
        /// <returns>自增主键ID</returns>
        int AddVariable(JToken param);
        /// <summary>
        /// 更新全局变量
        /// </summary>
        /// <param name="param">待更新的变量</param>
        /// <returns>是否更新数据类型（0 否，1 是）</returns>
        int UpdateVariable(JToken param);
        /// <summary>
        /// 删除全局变量
        /// </summary>
        /// <param name="param">变量ID</param>
        void DeleteVariable(JToken param);
    }
}
