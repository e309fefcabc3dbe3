using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// 变量管理界面接口
    /// </summary>
    public interface IPresentationCALVOMEXGlobalVariableService
    {
        /// <summary>
        /// 刷新变量列表
        /// </summary>
        /// <param name="param">变量列表</param>
        /// <returns>续存的变量列表</returns>
        JToken RefreshVariableList(JArray param);
    }
}
