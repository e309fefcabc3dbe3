using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Data types are scoped by module type, so the same name can map differently per module.
    /// </summary>
    public interface IModBusDataTypeConfigService
    {
        /// <summary>
        /// 查询数据类型列表
        /// </summary>
        /// <param name="param">模块类型代码 模块modbus的0 主控器tco的1</param>
        /// <returns>JArray[{Text:"",Value:0},..]</returns>
        JArray GetDataTypeList(string param);
        
        /// <summary>
        /// 查询数据类型
        /// </summary>
        /// <param name="param">{ModuleType:0,Name:"..."}</param>
        /// <returns>{Text:"",Value:0}</returns>
        JToken GetDataTypeByName(JToken param);
    }
}
