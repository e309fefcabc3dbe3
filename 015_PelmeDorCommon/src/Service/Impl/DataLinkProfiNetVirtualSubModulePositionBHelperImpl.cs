/*
 * Registers a virtual submodule position as a resource with the position resource module. The
 * position name is parsed as the order number and also forms the description. The caller's
 * parameters are cloned and given a category, the order number and the description before being
 * sent. Nothing is returned to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 数据链接层PROFINET虚拟子模块位置B助手接口的实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetVirtualSubModulePositionBHelper",
        Type = typeof(IDataLinkProfiNetVirtualSubModulePositionBHelper))]
    public class DataLinkProfiNetVirtualSubModulePositionBHelperImpl : IDataLinkProfiNetVirtualSubModulePositionBHelper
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
        /// 添加PROFINET虚拟子模块位置
        /// </summary>
        /// <param name="param">添加PROFINET虚拟子模块位置的参数</param>
        public void AddPosition(JToken param)
        {
            log.Debug("添加PROFINET虚拟子模块位置...");
            {
                string name = param.Value<string>("Name");
                int orderNumber = 0;
                // A name that is not an integer is logged, and the order number stays 0; the
                // position is still added.
                try
                {
                    orderNumber = int.Parse(name);
                }
                catch (System.Exception ex)
                {
                    log.Error(ex, "无法将字符串转化为数字");
                }
                // For example, Name "5" gives "ProfiNet Virtual Sub Module Position 5".
                var description = new StringBuilder("ProfiNet Virtual Sub Module Position ");
                description.Append(name);
                string description_new = description.ToString();

                log.Debug("调用位置资源管理模块添加PROFINET虚拟子模块位置");

                string positionId = null;
                {
                    // Cloning leaves the caller's token untouched while Category, OrderNumber and
                    // Description are added or overwritten on the copy.
                    var param_temp = param.DeepClone();
                    param_temp["Category"] = "ProfiNetPhysicalSubSlot";
                    param_temp["OrderNumber"] = orderNumber;
                    param_temp["Description"] = description_new;
                    // Failures only reach the log, and the caller gets no signal either way.
                    ServerClient
                        .CreateRequest("/Position/AddResource", param_temp)
                        .Success(positionIdObject =>
                        {
                            log.Debug("位置资源管理模块成功添加PROFINET虚拟子模块位置");
                            positionId = positionIdObject as string;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "位置资源管理模块未能成功添加PROFINET虚拟子模块位置");
                        })
                        .Request();
                }
            }
            log.Debug("添加完成");
        }
    }
}
