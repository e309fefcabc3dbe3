/*
 * Creates a PROFINET virtual port submodule position through /Position/AddResource. AddPosition
 * copies the caller's parameter and adds Category "ProfiNetSubSlot", an OrderNumber parsed from
 * Name, and a Description built from Name. The outcome of the request is only logged.
 */
using System;
using System.Linq;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetVirtualPortSubModulePositionBHelper", Type = typeof(IDataLinkProfiNetVirtualPortSubModulePositionBHelper))]
    public class DataLinkProfiNetVirtualPortSubModulePositionBHelperImpl : IDataLinkProfiNetVirtualPortSubModulePositionBHelper
    {
        // 通信客户端
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 添加位置
        /// </summary>
        /// <param name="param">参数</param>
        public void AddPosition(JToken param)
        {
            log.Debug("添加PROFINET虚拟端口子模块位置...");            
            var name = param.Value<string>("Name"); // 名称
            int serialNumfield = 0;
            // A Name that is null, not an integer, or too large for int leaves OrderNumber at 0
            // after an error log. For example, Name "7" gives OrderNumber 7 and Description
            // "ProfiNet Virtual Port Sub Module Position 7", while Name "P1" gives OrderNumber 0.
            try
            {
                serialNumfield = int.Parse(name); // 序列号
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法将字符串转化为数字");
            }
            StringBuilder descSB = new StringBuilder("ProfiNet Virtual Port Sub Module Position ");
            descSB.Append(name);
            var descStr = descSB.ToString(); // 描述
            log.Debug("调用数据库模块添加PROFINET虚拟端口子模块位置");
            // Every key of the caller's parameter is forwarded, including ParentId, Name and
            // DataId when called from the D helper.
            JToken newParam = param.DeepClone(); // 添加虚拟端口子模块位置的参数
            newParam["Category"] = "ProfiNetSubSlot"; // 分类：PROFINET子插槽
            newParam["OrderNumber"] = serialNumfield; // 序列号
            newParam["Description"] = descStr; // 描述
            ServerClient.CreateRequest("/Position/AddResource", newParam)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功添加PROFINET虚拟端口子模块位置");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加PROFINET虚拟端口子模块位置");
                })
                .Request(); // 发送请求
            log.Debug("添加完成");
        }

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();
    }
}
