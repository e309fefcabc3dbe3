/*
 * Creates the input and output memory groups for one data Id. It builds two small descriptions,
 * one with StorageArea "I" and one with "Q", and hands each to the CPUA memory helper, which fills
 * in position and size from the project.
 */
using Mimevan.Tools.App.Local;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;
using NLog;

using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetCPUBMemoryHelper",
        Type = typeof(IDataLinkProfiNetCPUBMemoryHelper))]
    public class DataLinkProfiNetCPUBMemoryHelperImpl : IDataLinkProfiNetCPUBMemoryHelper
    {
        [AppResource("DataLinkProfiNetCPUAMemoryHelper")]
        public IDataLinkProfiNetCPUAMemoryHelper MemoryHelper;

        private static Logger log = LogManager.GetCurrentClassLogger();


        public void AddGroup(string param)
        {
            log.Debug("添加PROFINET控制器设备的内存分组...");

            log.Debug("添加PROFINET控制器设备的输入内存分组");
            JToken inputGroupJToken = new JObject();
            inputGroupJToken["DataId"] = param;
            inputGroupJToken["StorageArea"] = "I";
            // AddGroup overwrites Category with "ProfiNet" on its copy, so this value does not
            // reach the created group. Both groups also get the same StartIndex and Size.
            inputGroupJToken["Category"] = "ProfiNet控制器设备输入内存分组";
            MemoryHelper.AddGroup(inputGroupJToken);

            log.Debug("添加PROFINET控制器设备的输出内存分组");
            JToken outputGroupJToken = new JObject();
            outputGroupJToken["DataId"] = param;
            outputGroupJToken["StorageArea"] = "Q";
            outputGroupJToken["Category"] = "ProfiNet控制器设备输出内存分组";
            MemoryHelper.AddGroup(outputGroupJToken);
            log.Debug("添加完成");
        }
    }
}
