/*
 * Exposes PLC variable operations under "/PLC", forwarding each call to the injected
 * PLCVariableService and returning its result unchanged. Single-variable methods take a variable
 * Id, the list and delete-list methods take a group Id, and GetVariableListByArea takes storage
 * area JSON.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// PLC变量信息控制器
    /// </summary>
    [AppController("/PLC")]
    public class PLCVariableController
    {
        /// <summary>
        /// PLC变量信息服务
        /// </summary>
        [AppResource("PLCVariableService")]
        public IPLCVariableService VariableService;
        /// <summary>
        /// 添加PLC变量
        /// </summary>
        /// <param name="param">PLC变量</param>
        /// <returns>PLC变量Id</returns>
        [AppUri("AddVariable")]
        public string AddVariable([AppParameter]JToken param)
        {
            // This is a different route from the Mitsubishi actuator's
            // "/Actuator/PLC/Mitsubishi/AddVariable", which uses its own resource.
            return VariableService.AddVariable(param);
        }
        /// <summary>
        /// 更新PLC变量
        /// </summary>
        /// <param name="param">PLC变量</param>
        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter]JToken param)
        {
            VariableService.UpdateVariable(param);
        }
        /// <summary>
        /// 删除PLC变量
        /// </summary>
        /// <param name="param">PLC变量Id</param>
        [AppUri("DeleteVariable")]
        public void DeleteVariable([AppParameter]string param)
        {
            // Takes a single variable Id; deleting a whole group's variables goes through
            // DeleteVariableList.
            VariableService.DeleteVariable(param);
        }
        /// <summary>
        /// 删除PLC变量列表
        /// </summary>
        /// <param name="param">PLC分组Id</param>
        [AppUri("DeleteVariableList")]
        public void DeleteVariableList([AppParameter]string param)
        {
            // The string here is a group Id, not a variable Id.
            VariableService.DeleteVariableList(param);
        }
        /// <summary>
        /// 获取PLC变量
        /// </summary>
        /// <param name="param">PLC变量Id</param>
        /// <returns>PLC变量</returns>
        [AppUri("GetVariable")]
        public JToken GetVariable([AppParameter]string param)
        {
            return VariableService.GetVariable(param);
        }
        /// <summary>
        /// 获取PLC变量列表
        /// </summary>
        /// <param name="param">PLC分组Id</param>
        /// <returns>PLC变量</returns>
        [AppUri("GetVariableList")]
        public JArray GetVariableList([AppParameter]string param)
        {
            // Takes the same group Id as GetVariableListByGroup below, but calls a separate
            // service method.
            return VariableService.GetVariableList(param);
        }
        /// <summary>
        /// 获取PLC变量信息Json
        /// </summary>
        /// <param name="param">PLC存储区信息</param>
        /// <returns>PLC变量信息Json</returns>
        [AppUri("GetVariableListByArea")]
        public JArray GetVariabeleListByArea([AppParameter]JToken param)
        {
            // This is the only method here that takes JSON to select variables; its param doc
            // calls that JSON storage area information.
            return VariableService.GetVariableListByArea(param);
        }
        /// <summary>
        /// 获取PLC变量信息列表
        /// </summary>
        /// <param name="param">PLC分组Id</param>
        /// <returns>PLC变量信息列表</returns>
        [AppUri("GetVariableListByGroup")]
        public JArray GetVariableListByGroup([AppParameter]string param)
        {
            // This route matches the "/PLC/GetVariableListByGroup" path that
            // PLCVariableBuilderImpl fetches a group's raw variables from. Its result therefore
            // feeds the numbering and address resolution done there.
            return VariableService.GetVariableListByGroup(param);
        }
    }
}
