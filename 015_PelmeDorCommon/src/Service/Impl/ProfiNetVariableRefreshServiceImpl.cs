/*
 * Updates a variable. UpdateVariable extracts VariableId, Name and Description from the JSON
 * object and passes them to the injected IProfiNetVariableRefreshMapper, which performs the
 * database update.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET变量刷新接口实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetVariableRefreshService",
        Type = typeof(IProfiNetVariableRefreshService)
    )]
    public class ProfiNetVariableRefreshServiceImpl : IProfiNetVariableRefreshService
    {
        #region Spring托管

        /// <summary>
        /// PROFINET变量刷新数据库映射文件
        /// </summary>
        [AppResource("ProfiNetVariableRefreshMapper")]
        public IProfiNetVariableRefreshMapper VariableMapper;

        #endregion
        
        /// <summary>
        /// 刷新变量
        /// </summary>
        /// <param name="param">传入参数为变量ID、名称和描述</param>
        public void UpdateVariable(JToken param)
        {
            // Keys must match exactly. An absent key becomes null and reaches the mapper
            // unchanged.
            string variableId = param.Value<string>("VariableId");
            string name = param.Value<string>("Name");
            string description = param.Value<string>("Description");
            VariableMapper.UpdateVariable(variableId, name, description);
        }
    }
}
