using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// The file types listed depend on the module: 0 is a Modbus module, 1 is a controller.
    /// </summary>
    public interface IModBusCSVFileTypeConfigService
    {
        /// <summary>
        /// 查询文件类型列表
        /// </summary>
        /// <param name="param">模块类型代码 模块modbus的0 主控器tco的1</param>
        /// <returns>JArray[{Text:"",Value:0},..]</returns>
        JArray GetFileTypeList(string param);
    }
}
