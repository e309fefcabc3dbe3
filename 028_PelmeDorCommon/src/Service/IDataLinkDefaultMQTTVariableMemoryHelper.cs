using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTVariableMemoryHelper接口定义了分配内存的
     * 服务契约，包括：
     * 1. AddVariable(JToken param) - 通过变量节点分配内存
     * 2. GetDataTypeSize(string param) - 通过数据类型，获取该数据类型的大小
     * 3. GetAbsoluteAddress(string param) - 获取绝对地址值
     * 4. GetAddress(int param) - 通过绝对地址值获取地址
     */
    public interface IDataLinkDefaultMQTTVariableMemoryHelper
    {
        /// <summary>
        /// Allocates memory from a variable node and returns a JToken.
        /// </summary>
        JToken AddVariable(JToken param);
        /// <summary>
        /// Returns an int size for the named data type.
        /// </summary>
        int GetDataTypeSize(string param);
        /// <summary>
        /// Returns an int absolute address from a string.
        /// </summary>
        int GetAbsoluteAddress(string param);
        /// <summary>
        /// Maps an int absolute address back to a JToken address, the reverse of
        /// GetAbsoluteAddress.
        /// </summary>
        JToken GetAddress(int param);

    }
}
