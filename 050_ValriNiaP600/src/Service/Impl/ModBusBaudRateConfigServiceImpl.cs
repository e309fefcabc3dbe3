/*
 * Supplies the fixed list of serial baud rates offered for ModBus settings. The constructor fills
 * it once, and it is returned as a JSON array of strings.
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
    /// 波特率配置
    /// </summary>
    [AppService(Name = "ModBusBaudRateConfigService", Type = typeof(IModBusBaudRateConfigService))]
    public class ModBusBaudRateConfigServiceImpl : IModBusBaudRateConfigService
    {

        //波特率列表
        private List<string> __BaudRateList = null;

        /// <summary>
        /// 波特率列表
        /// </summary>
        /// <returns></returns>
        public JArray GetBaudRateList()
        {
            // Builds a new JArray on each call, so changing the result leaves the stored list
            // intact. Order is ascending from 4800 to 115200.
            return JArray.FromObject(__BaudRateList);

        }

        public ModBusBaudRateConfigServiceImpl()
        {
            //初始化
            InitBaudRateList();


        }

        /// <summary>
        /// 初始化列表
        /// </summary>
        private void InitBaudRateList()
        {
            __BaudRateList = new List<string>();
            __BaudRateList.AddRange(new string[] { "4800", "9600", "19200", "38400", "115200" });

        }

    }

}
