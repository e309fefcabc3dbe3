using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Applies allocation, reset and single or multi-select edits to variables in one call.
    /// </summary>
    public interface ITransportModBusVariableService
    {
        /// <summary>
        /// 批量修改
        /// </summary>
        /// <param name="param">变量入参列表参数 allocVariableList 分配列 deleteVariableList 初始化列 singleVariableList 单独设置及多选时修改变量列表</param>
        void UpdateVariableList(JToken param);
    }
}
