using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// The sign picks which function code set applies: the device one or the controller one.
    /// </summary>
    public interface IModBusFunctionCodeConfigService
    {
        /// <summary>
        /// 查询功能码列表
        /// </summary>
        /// <returns>JArray[{Text:"",Value:""},..]</returns>
        JArray GetCodeList();

        /// <summary>
        /// 查询功能码
        /// </summary>
        /// <param name="param">功能码标记 设备的是"ModBusDevice" 主控器的是"ModBusTcoDevice"</param>
        /// <returns>{Text:"",Value:""}</returns>
        JToken GetCodeBySign(string param);
    }
}
