using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// The result depends on whether addressing starts from 0 or 1, because the valid range moves
    /// with it.
    /// </summary>
    public interface IModBusAddressCheckConfigService
    {
        /// <summary>
        /// 检验地址
        /// </summary>
        /// <param name="param">{AddrType:"绝对",ModbusSign:"16",ModbusStartNO:0}</param>
        /// <returns>从0开始,{True:true,Message:""|map}</returns>
        JToken Check(JToken param);

        /// <summary>
        /// 查询地址范围
        /// </summary>
        /// <param name="param">{AddrType:"绝对",ModbusSign:"16",SignTypeList:[]}</param>
        /// <returns>从0开始={Start:0,End:0} 从1开始={Start:1,End:32768}</returns>
        JToken GetRange(JToken param);
    }
}
