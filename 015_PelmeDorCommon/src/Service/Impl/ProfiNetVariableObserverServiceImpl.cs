/*
 * Updates a variable. UpdateVariable reads VariableId, Name, the OPC flag and Description from the
 * JSON and forwards all four to the injected IProfiNetVariableObserverMapper in one call.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ProfiNet变量对象变化通知接口实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetVariableObserverService",
        Type = typeof(IProfiNetVariableObserverService)
    )]
    public class ProfiNetVariableObserverServiceImpl : IProfiNetVariableObserverService
    {
        #region Spring托管

        /// <summary>
        /// ProfiNet变量对象变化通知数据库映射文件
        /// </summary>
        [AppResource("ProfiNetVariableObserverMapper")]
        public IProfiNetVariableObserverMapper VariableMapper;

        #endregion

        /// <summary>
        /// 更新变量值
        /// </summary>
        /// <param name="param">传入参数为变量ID、变量名称、OPC点和描述</param>
        public void UpdateVariable(JToken param)
        {
            // String keys are read by exact name, and a missing one gives null. OPC is converted
            // to bool before being passed on.
            string variableId = param.Value<string>("VariableId");
            string name = param.Value<string>("Name");
            bool opc = param.Value<bool>("OPC");
            string description = param.Value<string>("Description");
            VariableMapper.UpdateVariable(variableId, name, opc, description);
        }
    }
}
