using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Address types, such as absolute, change how the address range is checked.
    /// </summary>
    public interface IModBusAddrTypeConfigService
    {
        /// <summary>
        /// 查询地址类型列表
        /// </summary>
        /// <returns>JArray[{Name:"",Value:""},..]</returns>
        JArray GetAddrTypeList();

        /// <summary>
        /// 查询地址类型
        /// </summary>
        /// <param name="param">地址类型代码</param>
        /// <returns>{Name:"",Value:""}</returns>
        JToken GetAddrTypeByValue(string param);
    }
}
