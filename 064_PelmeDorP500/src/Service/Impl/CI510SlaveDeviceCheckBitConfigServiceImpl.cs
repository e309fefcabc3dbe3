/*
 * Supplies the fixed list of parity choices for CI510 slave device configuration, built once in
 * the constructor and returned as JSON by GetCheckBitList.
 */
using System.Collections.Generic;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;


namespace PelmeDor.P500.Service.Impl
{
    [AppService(Names = new[] { "CI510SlaveDeviceCheckBitConfigService" }, Types = new[] { typeof(ICI510SlaveDeviceCheckBitConfigService) })]
    public class CI510SlaveDeviceCheckBitConfigServiceImpl : ICI510SlaveDeviceCheckBitConfigService
    {
        private List<string> CheckBitList;

        public JArray GetCheckBitList()
        {
            // A new JArray is built on each call, so callers can change it without touching the
            // stored list; entries keep the order None, Odd, Even.
            return JArray.FromObject(CheckBitList);
        }

        public CI510SlaveDeviceCheckBitConfigServiceImpl()
        {
            // 构建校验位列表
            InitCheckBitList();
        }

        private void InitCheckBitList()
        {
            CheckBitList = new List<string>();
            CheckBitList.AddRange(new string[] { "None", "Odd", "Even" });
        }
    }

}
