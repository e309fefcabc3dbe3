/*
 * Supplies the fixed list of data-bit counts for CI510 slave device configuration, built once in
 * the constructor and returned as JSON by GetDataBitList.
 */
using System.Collections.Generic;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Names = new[] { "CI510SlaveDeviceDataBitConfigService" }, Types = new[] { typeof(ICI510SlaveDeviceDataBitConfigService) })]
    public class CI510SlaveDeviceDataBitConfigServiceImpl : ICI510SlaveDeviceDataBitConfigService
    {
        private List<string> DataBitList;

        public JArray GetDataBitList()
        {
            return JArray.FromObject(DataBitList);
        }

        public CI510SlaveDeviceDataBitConfigServiceImpl()
        {
            // 构建数据位列表
            InitDataBitList();
        }

        private void InitDataBitList()
        {
            DataBitList = new List<string>();
            // Counts are stored as strings rather than numbers, so the returned JArray holds
            // string values such as "8", not integers.
            DataBitList.AddRange(new string[] { "5", "6", "7", "8" });
        }
    }

}
