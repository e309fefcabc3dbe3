/*
 * Updates a system variable's OPC flag and description in one mapper call, using VariableId, OPC
 * and Description read from the JSON parameter.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 系统变量观察者服务实现
    /// </summary>
    [AppService(Name = "SystemVariableObserverService", Type = typeof(ISystemVariableObserverService))]
    public class SystemVariableObserverServiceImpl : ISystemVariableObserverService
    {
        #region 定义数据库访问资源

        /// <summary>
        /// 系统变量访问组件
        /// </summary>
        [AppResource("SystemVariableObserverMapper")]
        public ISystemVariableObserverMapper VariableMapper;

        #endregion

        #region 定义业务逻辑方法

        /// <summary>
        /// 更新变量
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdateVariable(JToken param)
        {
            //解析参数
            var id = param.Value<string>("VariableId");
            // If the OPC property is absent, Value<bool> gives false, and that false is what the
            // mapper receives.
            var opc = param.Value<bool>("OPC");
            var description = param.Value<string>("Description");

            //调用业务组件执行业务逻辑
            VariableMapper.UpdateVariable(id, opc, description);
        }

        #endregion
    }
}
