using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Looks up HMI data types, where Len and BitLen give the size of each type.
    /// </summary>
    public interface IMCGSProModBusDataTypeConfigService
    {
        /// <summary>
        /// 查询数据类型
        /// </summary>
        /// <param name="param">数据类型</param>
        /// <returns>{Name:"..",Value:"..",Len:0,BitLen:0}</returns>
        JToken GetDataTypeByName(string param);

        /// <summary>
        /// 查询数据类型
        /// </summary>
        /// <param name="param">数据类型代码</param>
        /// <returns>{Name:"..",Value:"..",Len:0,BitLen:0}</returns>
        JToken GetDataTypeByValue(string param);
    }
}
