/*
 * Supplies the fixed parity choices None, Odd and Even for ModBus serial settings. They are built
 * once in the constructor and returned as a JSON array of strings.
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
    /// 校验位配置
    /// </summary>
    [AppService(Name = "ModBusCheckBitConfigService", Type = typeof(IModBusCheckBitConfigService))]
    public class ModBusCheckBitConfigServiceImpl : IModBusCheckBitConfigService
    {

        //校验位
        private List<string> __CheckBitList = null;

        /// <summary>
        /// 校验位列表
        /// </summary>
        /// <returns></returns>
        public JArray GetCheckBitList()
        {
            // Each call serialises the list into a new JArray, so callers cannot change the stored
            // choices.
            return JArray.FromObject(__CheckBitList);
        }

        public ModBusCheckBitConfigServiceImpl()
        {
            //初始化
            InitCheckBitList();

        }

        /// <summary>
        /// 初始化列表
        /// </summary>
        private void InitCheckBitList()
        {
            __CheckBitList = new List<string>();
            __CheckBitList.AddRange(new string[] { "None", "Odd", "Even" });

        }

    }
}
