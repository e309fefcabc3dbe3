/*
 * Adds a PROFINET memory group through the memory management module, positioning it from the
 * project's PROFINET IO settings. AddGroup first asks the database module for the project. It then
 * deep-copies the caller's group description, overwrites StartIndex, Category, MinSize and Size
 * from the project, and sends the copy to CreateGroup. Because it works on a copy, the caller's
 * token stays unchanged.
 */
using Mimevan.Tools.App.Local;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;
using NLog;

using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetCPUAMemoryHelper",
        Type = typeof(IDataLinkProfiNetCPUAMemoryHelper))]
    public class DataLinkProfiNetCPUAMemoryHelperImpl : IDataLinkProfiNetCPUAMemoryHelper
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public void AddGroup(JToken param)
        {
            log.Debug("添加PROFINET控制器设备的内存分组...");


            log.Debug("调用数据库模块获取项目");
            JToken projectJToken = null;
            ServerClient.CreateRequest("/Project/GetProject", null)
            .Success(projectObject =>
            {
                log.Debug("数据库模块成功获取项目");
                projectJToken = projectObject as JToken;
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功获取项目");
            }).Request();

            // A group is created only if the Success callback has stored a project by the time
            // Request() returns; a failed project lookup just logs.
            if (projectJToken != null)
            {
                var startIndex = projectJToken.Value<int>("ProfinetIOStartIndex");
                var length = projectJToken.Value<int>("ProfinetIOLength");

                var groupJToken = param.DeepClone();
                // Project values are multiplied by 8, so a start index of 2 and a length of 4 give
                // StartIndex 16, and MinSize and Size of 32.
                groupJToken["StartIndex"] = startIndex * 8;
                groupJToken["Category"] = "ProfiNet";
                groupJToken["MinSize"] = length * 8;
                groupJToken["Size"] = length * 8;

                log.Debug("调用内存管理模块添加PROFINET控制器设备的内存分组");
                ServerClient.CreateRequest("/TMMM/CreateGroup", groupJToken)
                    .Success(_ =>
                    {
                        log.Debug("内存管理模块成功添加PROFINET控制器设备的内存分组");
                    }).Error(ex =>
                    {
                        log.Error(ex, "内存管理模块未能成功添加PROFINET控制器设备的内存分组");
                    }).Request();
            }
        }
    }
}
