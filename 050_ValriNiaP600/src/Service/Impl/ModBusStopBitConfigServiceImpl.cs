/*
 * Supplies the fixed stop-bit choices 1 and 2 for ModBus serial settings. They are built once in
 * the constructor and returned as a JSON array of strings.
 */
using System;
using System.Collections.Generic;

using NLog;

using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

namespace ValriNia.P600.Service.Impl
{
    /// <summary>
    /// 停止位配置
    /// </summary>
    [AppService(Name = "ModBusStopBitConfigService", Type = typeof(IModBusStopBitConfigService))]
    public class ModBusStopBitConfigServiceImpl : IModBusStopBitConfigService
    {

        //停止位
        private List<string> __StopBitList = null;

        /// <summary>
        /// 停止位列表
        /// </summary>
        /// <returns></returns>
        public JArray GetStopBitList()
        {
            // Each call creates a new JArray from the list, so changes to the result do not reach
            // __StopBitList.
            return JArray.FromObject(__StopBitList);
        }

        public ModBusStopBitConfigServiceImpl()
        {
            //初始化
            InitStopBitList();

        }

        /// <summary>
        /// 初始化列表
        /// </summary>
        private void InitStopBitList()
        {
            __StopBitList = new List<string>();
            __StopBitList.AddRange(new string[] { "1", "2" });

        }

    }

}
