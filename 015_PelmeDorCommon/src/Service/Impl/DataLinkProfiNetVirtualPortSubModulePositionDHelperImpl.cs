/*
 * Makes sure a PROFINET virtual port submodule position, named by PositionName under ParentId,
 * exists and is tied to DataId. AllocPosition first asks the A helper for the position by name. If
 * none is found, the B helper creates it with the DataId already in its parameters. If one is
 * found with an empty DataId, the C helper allocates it. If one is found with a DataId already
 * set, the method only warns that the position is taken. The three helpers are injected by name,
 * and nothing is returned, so callers cannot tell which branch ran.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetVirtualPortSubModulePositionDHelper", Type = typeof(IDataLinkProfiNetVirtualPortSubModulePositionDHelper))]
    public class DataLinkProfiNetVirtualPortSubModulePositionDHelperImpl : IDataLinkProfiNetVirtualPortSubModulePositionDHelper
    {
        [AppResource("DataLinkProfiNetVirtualPortSubModulePositionAHelper")]
        public IDataLinkProfiNetVirtualPortSubModulePositionAHelper PositionAHelper; // PROFINET虚拟端口子模块位置Ａ助手

        [AppResource("DataLinkProfiNetVirtualPortSubModulePositionBHelper")]
        public IDataLinkProfiNetVirtualPortSubModulePositionBHelper PositionBHelper; // PROFINET虚拟端口子模块位置Ｂ助手

        [AppResource("DataLinkProfiNetVirtualPortSubModulePositionCHelper")]
        public IDataLinkProfiNetVirtualPortSubModulePositionCHelper PositionCHelper; // PROFINET虚拟端口子模块位置Ｃ助手

        /// <summary>
        /// 分配位置
        /// </summary>
        /// <param name="param">参数</param>
        public void AllocPosition(JToken param)
        {
            log.Debug("分配PROFINET虚拟端口子模块位置...");
            var pid = param.Value<string>("ParentId");
            // The caller's PositionName key becomes Name in both the lookup and the create
            // parameters.
            var name = param.Value<string>("PositionName");
            var dataId = param.Value<string>("DataId");
            JToken tmpParam = new JObject(); // 临时参数
            tmpParam["ParentId"] = pid;
            tmpParam["Name"] = name;
            var positionJToken = PositionAHelper.GetPositionByName(tmpParam); // 获取PROFINET虚拟端口子模块位置
            // A null result also covers a failed lookup; in that case a new position is created
            // instead of the error being reported.
            if (positionJToken == null)
            {
                JToken tsmpParam = new JObject(); // 临时参数
                tsmpParam["ParentId"] = pid;
                tsmpParam["Name"] = name;
                tsmpParam["DataId"] = dataId;
                PositionBHelper.AddPosition(tsmpParam); // 添加PROFINET虚拟端口子模块位置                
            }
            else
            {
                var pos_dataId = positionJToken.Value<string>("DataId"); // PROFINET虚拟端口子模块位置数据ID
                // An occupied position is left unchanged, even when its DataId equals the one
                // requested.
                if (!string.IsNullOrEmpty(pos_dataId))
                {
                    log.Warn("PROFINET虚拟端口子模块位置已被占用");
                }
                else
                {
                    var pos_id = positionJToken.Value<string>("Id"); // PROFINET虚拟端口子模块位置编号
                    JToken tsmpParam = new JObject(); // 临时参数
                    tsmpParam["PositionId"] = pos_id;
                    tsmpParam["DataId"] = dataId;
                    PositionCHelper.AllocPosition(tsmpParam); // 分配PROFINET虚拟端口子模块位置
                }
            }
            log.Debug("分配完成");
        }

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();
    }
}
