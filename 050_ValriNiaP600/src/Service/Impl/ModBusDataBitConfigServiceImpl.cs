/*
 * Supplies the fixed data-bit choices 7 and 8 for ModBus serial settings. They are built once in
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
    /// 数据位配置
    /// </summary>
    [AppService(Name = "ModBusDataBitConfigService", Type = typeof(IModBusDataBitConfigService))]
    public class ModBusDataBitConfigServiceImpl : IModBusDataBitConfigService
    {
        //数据位
        private List<string> __DataBitList = null;

        /// <summary>
        /// 数据位列表
        /// </summary>
        /// <returns></returns>
        public JArray GetDataBitList()
        {
            // Each call creates a new JArray from the list, so changes to the result do not reach
            // __DataBitList.
            return JArray.FromObject(__DataBitList);
        }

        public ModBusDataBitConfigServiceImpl()
        {
            //初始化
            InitDataBitList();

        }

        /// <summary>
        /// 初始化列表
        /// </summary>
        private void InitDataBitList()
        {
            __DataBitList = new List<string>();
            __DataBitList.AddRange(new string[] { "7", "8" });

        }

    }
}
