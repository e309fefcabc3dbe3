/*
 * Configuration endpoints that expose the fixed list of P500 PLC brands and look up one brand by
 * its value. Both are forwarded to the brand configuration service.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// P500PLC设备品牌配置控制器
    /// </summary>
    [AppController("/Config/P500PLC")]
    public class P500PLCDeviceBrandConfigController
    {
        /// <summary>
        /// P500PLC设备品牌配置服务
        /// </summary>
        [AppResource("P500PLCDeviceBrandConfigService")]
        public IP500PLCDeviceBrandConfigService BrandService;

        /// <summary>
        /// 获取P500PLC设备品牌列表
        /// </summary>
        /// <returns>P500PLC设备品牌列表</returns>
        [AppUri("GetBrandList")]
        public JArray GetBrandList()
        {
            // The service builds the list once and returns fresh deep copies, so changing the
            // returned array does not affect later calls.
            return BrandService.GetBrandList();
        }

        /// <summary>
        /// 根据P500PLC设备品牌的值获取P500PLC设备品牌
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>P500PLC设备品牌</returns>
        [AppUri("GetBrandByValue")]
        public JToken GetBrandByValue([AppParameter]string param)
        {
            // The match is an exact, case-sensitive comparison on each brand's Value, such as
            // Siemens; no match gives null.
            return BrandService.GetBrandByValue(param);
        }
    }
}
