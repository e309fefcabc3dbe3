/*
 * Creates a ProfiNet interface sub-module position in the position resource module. AddPosition
 * parses the position's Name as an integer order number and builds a description from the same
 * name. It then sends the caller's fields plus Category, OrderNumber and Description to
 * "/Position/AddResource".
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ProfiNet接口子模块位置数据关联辅助B服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetInterfaceSubModulePositionBHelper", Type = typeof(IDataLinkProfiNetInterfaceSubModulePositionBHelper))]
    public class DataLinkProfiNetInterfaceSubModulePositionBHelperImpl : IDataLinkProfiNetInterfaceSubModulePositionBHelper
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 添加位置
        /// </summary>
        /// <param name="param">参数</param>
        public void AddPosition(JToken param)
        {
            log.Debug("添加PROFINET接口子模块位置...");

            string name = param.Value<string>("Name");
            // OrderNumber falls back to 0 whenever Name cannot be parsed as an int.
            int number = 0;
            try
            {
                // int.Parse throws on null, non-numeric and out-of-range text; the catch logs the
                // error and keeps 0, so "3" gives 3 while "A1" gives 0.
                number = int.Parse(name);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法将字符串转化为数字");
            }
            StringBuilder sb = new StringBuilder("ProfiNet Interface Sub Module Position ");
            // The raw name is appended even when it failed to parse, so Name "3" yields "ProfiNet
            // Interface Sub Module Position 3"; a null name adds nothing and leaves the trailing
            // space.
            sb.Append(name);
            string description = sb.ToString();

            log.Debug("调用位置资源管理模块添加PROFINET接口子模块位置");
            // Deep-cloning leaves the caller's token unchanged while Category, OrderNumber and
            // Description are added or overwritten on the copy.
            var param2 = param.DeepClone();
            param2["Category"] = "ProfiNetSubSlot";
            param2["OrderNumber"] = number;
            param2["Description"] = description;
            ServerClient.CreateRequest("/Position/AddResource", param2)
                .Success(_ => log.Debug("位置资源管理模块成功添加PROFINET接口子模块位置"))
                .Error(ex => log.Error(ex, "位置资源管理模块未能成功添加PROFINET接口子模块位置"))
                .Request();

            log.Debug("添加完成");
        }
    }
}
