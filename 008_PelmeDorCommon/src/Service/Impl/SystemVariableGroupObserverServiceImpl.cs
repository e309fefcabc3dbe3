/*
 * Renames a system variable group: GroupId and Name are read from the JSON parameter and passed
 * straight to the group observer mapper's UpdateName.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 系统变量分组观察者服务实现
    /// </summary>
    [AppService(Name = "SystemVariableGroupObserverService", Type = typeof(ISystemVariableGroupObserverService))]
    public class SystemVariableGroupObserverServiceImpl : ISystemVariableGroupObserverService
    {
        #region 定义数据库访问资源

        /// <summary>
        /// 系统变量分组访问组件
        /// </summary>
        [AppResource("SystemVariableGroupObserverMapper")]
        public ISystemVariableGroupObserverMapper GroupMapper;

        #endregion

        #region 定义业务逻辑方法

        /// <summary>
        /// 更新名称
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdateName(JToken param)
        {
            //解析参数
            var groupId = param.Value<string>("GroupId");
            // A missing Name property yields null, which goes to the mapper unchanged; nothing
            // here checks it.
            var name = param.Value<string>("Name");

            //调用业务组件执行业务逻辑
            GroupMapper.UpdateName(groupId, name);
        }

        #endregion
    }
}
